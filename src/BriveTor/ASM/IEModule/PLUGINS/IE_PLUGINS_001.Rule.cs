using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.webapps;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;


namespace BriveTor.ASM.IEModule.PLUGINS
{
    /// <summary>
    /// An image rule as well as an SQL-only rule, so it also has to expose the OS family through
    /// OSFamily.
    /// </summary>
    class IE_x64_001 : BriveTor.ASM.Common.RuleModules.Rules.SqlOnlyRule, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.IImageRule
    {
        /// <summary>
        /// The resource path here does not follow this class's namespace; it must name the embedded
        /// .sql file exactly as it is stored in the assembly.
        /// </summary>
        public IE_x64_001(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            // substitute the correct resource name
            sqlResourceName = "BriveTor.ASM.IEModule.x64.IE_x64_001.sql";
        }

        #region Protected Properties

        /// <summary>
        /// Report cell mappings must be provided
        /// SQL only rules don't use FormatReportCell to handle input data from a SQL execution, 
        /// However the column names are still useful to do culture-specific formatting for SQL queries.  
        /// The column number shouldn't be used.  If a get type is unspecified the default value type is string.
        /// The culture can be manipulated using the .SetCulture method in the constructor to apply culture specific sorting.
        /// </summary>
        protected override MicrocellFormat[] CellFields
        {
            get
            {
                // version_number is the only non-string column: it is read as a long and tagged
                // SoftwarevPatch, so the query must return a number in that column.
                return new MicrocellFormat[]
                {
                   // Column, Type, Name, Culture 
                   new MicrocellFormat( 1, typeof( string ), "web_file" ),
                   new MicrocellFormat (2, typeof (string), "required_class"),
                   new MicrocellFormat (3, typeof (string), "provider"), 
                   new MicrocellFormat (4, typeof (string), "Path"), 
                   new MicrocellFormat (5, typeof (string), "version"), 
                   new MicrocellFormat (6, typeof (long), "version_number", ValueTypeEnum.SoftwarevPatch), 
                   new MicrocellFormat (7, typeof (string), "Reason")
                };
            }
        }

        /// <summary>
        /// The OS family this image rule applies to.
        /// </summary>
        public string OSFamily
        {
            get
            {
                // A fixed value, the same for every instance and every image.
                return "Windows 7";
            }
        }


        #endregion

    }
}
