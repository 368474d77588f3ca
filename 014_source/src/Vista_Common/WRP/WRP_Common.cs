using System;
using System.Collections.Generic;
using System.ComponentModel;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.MSI;

namespace BriveTor.ASM.VistaModule.WRP
{
    public class WRP_Common
    {

        public static List<Modification> generate_fileremove_fixes(string file_key, string file_component)
        {
            List<Modification> fixes = new List<Modification>();

            //component condition update
            string searchsql = "SELECT `Condition`  FROM `Component` WHERE `Component`=?";
            Record parameters = new Record(1);
            parameters.SetField(0, file_component);
            Record updatevalues = new Record(1);
            updatevalues.SetField(0, "LanroNia_Disable AND VersionNT<600");
            Modification fix1 = new Modification(searchsql, parameters, Modification.TypeEnum.UpsertIfExisting, updatevalues);
            fixes.Add(fix1);

            return fixes;
        }

        /// <summary>
        /// We can apply fixes at registry or component level.
        /// Components carry a key path so it makes more sense that if we know the registry key, we can
        /// update the component values. If we do not know it, we delete the registry key.
        /// </summary>
        public static List<Modification> generate_regremove_fixes(string reg_key, string reg_component, bool reg_is_key)
        {
            List<Modification> fixes = new List<Modification>();

            if (reg_is_key)
            {
                //component condition update
                string searchsql = "SELECT `Condition`  FROM `Component` WHERE `Component`=?";
                Record parameters = new Record(1);
                parameters.SetField(0, reg_component);
                Record updatevalues = new Record(1);
                updatevalues.SetField(0, "LanroNia_Disable AND VersionNT<600");
                Modification fix1 = new Modification(searchsql, parameters, Modification.TypeEnum.UpsertIfExisting, updatevalues);
                fixes.Add(fix1);
            }
            else
            {
                //registry delete
                string searchsql = "SELECT `Registry`  FROM `Registry` WHERE `Registry`=?";
                Record parameters = new Record(1);
                parameters.SetField(0, reg_key);
                Record updatevalues = null;
                Modification fix1 = new Modification(searchsql, parameters, Modification.TypeEnum.MarkForDeletion, updatevalues);
                fixes.Add(fix1);

            }

            return fixes;
        }

    }
}
