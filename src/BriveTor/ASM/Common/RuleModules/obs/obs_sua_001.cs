/*
 * Defines an abstract SQL-only rule that runs the obs_sua_001.sql resource and shows each result
 * as a target path and a file name. Concrete subclasses choose the OS family through ThisOSFamily,
 * which is what the rule reports as IImageRule.OSFamily.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Properties;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

namespace BriveTor.ASM.Common.RuleModules.obs
{
    public abstract class obs_sua_001 : SqlOnlyRule, IImageRule
    {
        /// <summary>
        /// Each subclass returns the OS family its image rule applies to; the explicit
        /// IImageRule.OSFamily property simply forwards to it.
        /// </summary>
        public abstract string ThisOSFamily();

        protected override SQLOnlyRule.MicrocellFormat[] CellFields
        {
            get
            {
                // Maps result columns to display cells: column 1 is the target path and column 2
                // is the file name, both strings.
                return new SQLOnlyRule.MicrocellFormat[]    
                {
                    new SQLOnlyRule.MicrocellFormat(1,typeof(string),"target_path"),
                    new SQLOnlyRule.MicrocellFormat(2,typeof(string),"filename"),
                };
            }
        }

        //cons
        //----
        protected obs_sua_001(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            // SqlResource reads this resource name on every access, so the name must be set here
            // before the property is first used.
            sqlResourceName = "BriveTor.ASM.Common.RuleModules.obs.obs_sua_001.sql";
        }

        //properties
        //----------
        public override string SqlResource { get { return Resource.GetStringResource(sqlResourceName); } }

        /// <summary>
        /// Implemented explicitly, so the property is only reachable through an IImageRule
        /// reference.
        /// </summary>
        string IImageRule.OSFamily
        {
            get { return ThisOSFamily(); }
        }
    }
}
