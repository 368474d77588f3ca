using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules.files;

namespace BriveTor.ASM.XPModule.INCDRV
{
    // Kernel-mode drivers (.sys) installed by the application that carry no digital signature:
    // Windows XP SP1 warns on or blocks the installation of unsigned drivers.
    internal class DRVXPSP1_001 : file_list
    {
        public DRVXPSP1_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// The SQL is loaded from the resource of this exact name, so renaming the resource breaks
        /// the rule.
        /// </summary>
        protected override string Query
        {
            get { return Resource.GetStringResource("BriveTor.ASM.XPModule.INCDRV.DRVXPSP1_001.sql"); }
        }
    }
}
