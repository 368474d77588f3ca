/*
 * Fetches sticky per-application, per-rule-module state rows through the data layer for the given
 * application and module ids, and turns each row into an ApplicationRuleModuleState whose State
 * column text is parsed into the ApplicationState enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic
{
    public partial class Application : Common.BusinessLogic.Entity<asm_application>
    {
        /// <summary>
        /// Load the sticky state of all applications for a list of rule modules.
        /// </summary>
        public static System.Collections.Generic.List<ApplicationRuleModuleState> ReadApplicationStates(global::BriveTor.ASM.Common.BusinessLogic.Transaction tr, System.Collections.Generic.List<int> applicationIds, System.Collections.Generic.List<int> moduleIds)
        {
            // The business transaction is cast to the data-layer Transaction type, so passing any
            // other Transaction subtype throws InvalidCastException.
            DataSet ds = asm_sticky_application_rule_module.GetStickyApplicationStates((DataLayer.BaseLayer.Transaction)tr, applicationIds, moduleIds);

            System.Collections.Generic.List<ApplicationRuleModuleState> ret = new System.Collections.Generic.List<ApplicationRuleModuleState>();

            // Only the first result table is read, and an empty table yields an empty list rather
            // than null.
            foreach (DataRow dr in ds.Tables[0].AsEnumerable())
            {
                ret.Add(new ApplicationRuleModuleState
                { ApplicationId = dr.Field<int>("ApplicationId")
                     ,ModuleId = dr.Field<int>("RuleModuleId")
                     ,State = (ApplicationState)Enum.Parse(typeof(ApplicationState), dr.Field<String>("State"))
                  });

            }

            return ret;


        }
    }
}
