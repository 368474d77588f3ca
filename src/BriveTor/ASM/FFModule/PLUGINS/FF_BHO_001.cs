/*
 * Reports rows from the SQL held in the named embedded resource, shown as two string cells,
 * ClassId and Registration.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;


namespace BriveTor.ASM.FFModule.PLUGINS
{
    internal class FF_BHO_001 : SqlOnlyRule
    {
        #region Constructors

        public FF_BHO_001(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            sqlResourceName = "BriveTor.ASM.FFModule.PLUGINS.FF_BHO_001.sql";
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The numbers 1 and 2 pair each cell label with its position in the format list; a new
        /// array is built on every get.
        /// </summary>
        protected override SQLOnlyRule.MicrocellFormat[] CellFields
        {
            get
            {
                return new SQLOnlyRule.MicrocellFormat[] {
                        new SQLOnlyRule.MicrocellFormat(1, typeof(System.String), "ClassId"),
                        new SQLOnlyRule.MicrocellFormat(2, typeof(System.String), "Registration")
        };
            }
        }

        #endregion Methods
    }
}
