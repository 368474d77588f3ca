/*
 * Builds the fix for one lock permission entry: a single delete Modification whose query selects
 * LockPermissions rows with LockObject equal to the given key, the key bound to the query's one
 * '?' placeholder through a one-field Record. It is returned in a list so callers can handle it
 * like any other list of generated fixes.
 */
using System.Xml.XPath;
using System.Collections.Generic;

using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.MSI;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008R2.BEST8R2
{
    class BEST_Common
    {
        public static List<Modification> generate_lockremove_fixes(string lockpermission_key)
        {
            List<Modification> list = new List<Modification>();

            string sql = "SELECT `LockObject`  FROM `LockPermissions` WHERE `LockObject`=?";
            Record find_criteria = new Record(1);
            find_criteria.SetField(0, lockpermission_key);

            Record modify_values = new Record(1);
            modify_values.SetField(0, lockpermission_key);

            Modification modification = new Modification(sql, find_criteria, Modification.TypeEnum.Delete, modify_values);
            list.Add(modification);

            return list;
        }
    }
}
