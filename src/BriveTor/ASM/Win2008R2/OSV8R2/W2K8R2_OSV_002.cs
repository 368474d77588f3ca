/*
 * Builds the list of modifications that remove one launch condition from an installer database. A
 * single Modification pairs a query for LaunchCondition rows whose Condition equals condition_key
 * with a Delete of that row. Both records carry the key in field 0.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Win2008R2.OSV8R2;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.MSI;

namespace BriveTor.ASM.Win2008R2.OSV8R2
{
    class W2K8R2_OSV_Common
    {
        public static List<Modification> generate_conditionremove_fixes(string condition_key)
        {
            List<Modification> fixes = new List<Modification>();

            // The ? placeholder is filled from update_rec, whose only field holds condition_key.
            string update_exp = "SELECT `Condition`  FROM `LaunchCondition` WHERE `Condition`=?";

            Record update_rec = new Record(1);
            update_rec.SetField(0, condition_key);

            Record del_rec = new Record(1);
            del_rec.SetField(0, condition_key);

            Modification m =
                new Modification(update_exp,
                                update_rec,
                                Modification.TypeEnum.Delete,
                                del_rec);

            fixes.Add(m);


            return fixes;
        }
    }
}
