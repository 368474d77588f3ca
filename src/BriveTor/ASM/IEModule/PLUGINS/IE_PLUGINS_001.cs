/*
 * Runs the SQL query from the embedded resource named in the constructor. Its results fill five
 * string fields, Name, Filename, Extension, Version and ContentType, which CellFields declares at
 * positions 1 through 5.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.PLUGINS
{
    internal class IE_PLUGINS_001 : SqlOnlyRule
    {
        public IE_PLUGINS_001(RuleGroup rule_group) : base(rule_group)
        {
            sqlResourceName = "BriveTor.ASM.IEModule.PLUGINS.IE_PLUGINS_001.sql";
        }

        protected override MicrocellFormat[] CellFields
        {
            get
            {
                // Positions run from 1 to 5 in the same order as the field names.
                return new MicrocellFormat[]
                {
                    new MicrocellFormat(1, typeof (String), "Name"),
                    new MicrocellFormat(2, typeof (String), "Filename"),
                    new MicrocellFormat(3, typeof (String), "Extension"),
                    new MicrocellFormat(4, typeof (String), "Version"),
                    new MicrocellFormat(5, typeof (String), "ContentType")
                };
            }
        }
    }
}
