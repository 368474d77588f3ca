using System;
using System.Collections.Generic;
using System.Data;
using BriveTor.MSI;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.VistaModule.DEPREC
{
    internal class DEPREC_COMMON
    {
        public static List<Modification> generate_lockpermission_fixes(String lockpermission_key,
            String table, String domain, String user, int permission)
        {
            List<Modification> ms = new List<Modification>();

            string query = "SELECT * FROM `LockPermissions`";

            BriveTor.MSI.Record fromrecord = new Record(1);
            BriveTor.MSI.Record myrecord = new Record(5);

            myrecord.SetField(0, lockpermission_key);
            myrecord.SetField(1, table);
            myrecord.SetField(2, domain);
            myrecord.SetField(3, user);
            myrecord.SetField(4, permission);

            Modification m = new Modification(query, null, Modification.TypeEnum.Insert, myrecord);
            ms.Add(m);

            return ms;
        }
    }
}
