/*
 * Builds the fix that changes the Type of one CustomAction row: a single update Modification whose
 * query selects the Type column for the row whose Action equals the given name, bound to the one
 * '?' placeholder. The list wrapper lets callers combine it with other fix lists.
 */
using System;
using System.Xml.XPath;
using System.Collections.Generic;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.MSI;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008R2.UAC8R2
{
    class W2K8R2_UAC_Common
    {
        public static List<Modification> generate_ca_elevation_fixes(string action, int type)
        {
            List<Modification> list = new List<Modification>();

            string sql = "SELECT `Type` FROM `CustomAction` WHERE Action=?";
            Record find_criteria = new Record(1);
            find_criteria.SetField(0, action);

            Record modify_values = new Record(1);
            // ORs 0xC00 into the caller's type, keeping its other bits and setting 0x400 and
            // 0x800: type 1 becomes 0xC01 (3073), while a type that already has both bits stays
            // unchanged.
            modify_values.SetField(0, new int?(type | 0xC00)); // enforce correct bits for elevation without impersonation

            Modification modification = new Modification(sql, find_criteria, Modification.TypeEnum.Update, modify_values);
            list.Add(modification);
            return list;
        }
    }
}
