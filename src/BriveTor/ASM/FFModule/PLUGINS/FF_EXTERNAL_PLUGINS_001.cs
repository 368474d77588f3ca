/*
 * Reports rows from the SQL held in the named embedded resource as five string cells: file name,
 * path, required plugin, MIME type and source file.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;

namespace BriveTor.ASM.FFModule.PLUGINS
{
    internal class FF_EXTERNAL_PLUGINS_001 : SqlOnlyRule
    {
        #region Constructors

        public FF_EXTERNAL_PLUGINS_001(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            sqlResourceName = "BriveTor.ASM.FFModule.PLUGINS.FF_EXTERNAL_PLUGINS_001.sql";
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
                        new SQLOnlyRule.MicrocellFormat(1, typeof(System.String), "filename"),
                        new SQLOnlyRule.MicrocellFormat(2, typeof(System.String), "Path"),
                        new SQLOnlyRule.MicrocellFormat(3, typeof(System.String), "plugin_required"),
                        new SQLOnlyRule.MicrocellFormat(4, typeof(System.String), "mime_type"),
                        new SQLOnlyRule.MicrocellFormat(5, typeof(System.String), "source_file")};
            }
        }
        #endregion Methods
    }
}
