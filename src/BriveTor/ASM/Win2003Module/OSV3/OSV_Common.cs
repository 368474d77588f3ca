/*
 * Builds the undoable edit that removes one launch condition: a one-item list holding a Delete
 * Modification of the LaunchCondition row whose Condition equals condition_key.
 */
using System.Collections.Generic;

using BriveTor.MSI;

namespace BriveTor.ASM.Win2003Module.OSV3
{
    class OSV_Common
    {
        public static List<Modification> generate_conditionremove_fixes(string condition_key)
        {
            List<Modification> mod_list = new List<Modification>();

            // The match record and the undo record both carry only condition_key, in field 0.
            string launchcondition_deletion_sql = "SELECT `Condition`  FROM `LaunchCondition` WHERE `Condition`=?";
            Record launch_condition_deletion_record = new Record(1);
            launch_condition_deletion_record.SetField(0, condition_key);
            Record launch_condition_deletion_undo = new Record(1);
            launch_condition_deletion_undo.SetField(0, condition_key);
            Modification launch_condition_deletion = new Modification(launchcondition_deletion_sql, launch_condition_deletion_record, Modification.TypeEnum.Delete, launch_condition_deletion_undo);
            mod_list.Add(launch_condition_deletion);

            return mod_list;
        }
        
    }
}
