/*
 * Reports rows from the SQL held in the named embedded resource as five string cells: name, file
 * name, extension, version and content type.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;

namespace BriveTor.ASM.FFModule.PLUGINS
{
    internal class FF_PLUGINS_001 : SqlOnlyRule
    {
        #region Constructors

        public FF_PLUGINS_001(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            sqlResourceName = "BriveTor.ASM.FFModule.PLUGINS.FF_PLUGINS_001.sql";
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Cell positions run from 1 to 5 in the same order as the labels; a new array is built on
        /// every get.
        /// </summary>
        protected override SQLOnlyRule.MicrocellFormat[] CellFields
        {
            get
            {
                return new SQLOnlyRule.MicrocellFormat[] {
                        new SQLOnlyRule.MicrocellFormat(1, typeof(System.String), "Name"),
                        new SQLOnlyRule.MicrocellFormat(2, typeof(System.String), "Filename"),
                        new SQLOnlyRule.MicrocellFormat(3, typeof(System.String), "Extension"),
                        new SQLOnlyRule.MicrocellFormat(4, typeof(System.String), "Version"),
                        new SQLOnlyRule.MicrocellFormat(5, typeof(System.String), "ContentType")
                        };
            }
        }

        #endregion Methods
    }
}
