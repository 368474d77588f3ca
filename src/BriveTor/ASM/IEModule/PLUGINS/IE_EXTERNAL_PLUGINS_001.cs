/*
 * Runs the SQL query from the embedded resource named in the constructor. Its results fill the
 * five string fields that CellFields declares, filename, Path, plugin_required, mime_type and
 * source_file, at positions 1 through 5.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.PLUGINS
{
    internal class IE_EXTERNAL_PLUGINS_001 : SqlOnlyRule
    {
        public IE_EXTERNAL_PLUGINS_001(RuleGroup ruleGroup) : base(ruleGroup)
        {
            sqlResourceName = "BriveTor.ASM.IEModule.PLUGINS.IE_EXTERNAL_PLUGINS_001.sql";
        }

        protected override MicrocellFormat[] CellFields
        {
            get
            {
                // A new array is built each time the property is read.
                return new MicrocellFormat[]
                {
                    new MicrocellFormat(1, typeof (String), "filename"),
                    new MicrocellFormat(2, typeof (String), "Path"),
                    new MicrocellFormat(3, typeof (String), "plugin_required"),
                    new MicrocellFormat(4, typeof (String), "mime_type"),
                    new MicrocellFormat(5, typeof (String), "source_file"),
                };
            }
        }
    }
}
