using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules.files;

namespace BriveTor.ASM.XPModule.INCDRV
{
    // Kernel-mode drivers (.sys) installed by the application that were built for a Windows version
    // before Windows XP (subsystem version below 5.1): they must be retested against Windows XP SP2.
    internal class DRVXPSP2_001 : file_list
    {
        public DRVXPSP2_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        protected override string Query
        {
            get { return Resource.GetStringResource("BriveTor.ASM.XPModule.INCDRV.DRVXPSP2_001.sql"); }
        }

        /// <summary>
        /// Names the result column the base class uses as each file's detail, so the query must
        /// return a column with this name.
        /// </summary>
        protected override string DetailField
        {
            get { return "subsystem_version"; }
        }
    }
}
