/*
 * Configures the com rule base by overriding only OSFunction, which returns the SQL call
 * [dbo].[snap_os_windows_7](). No Environment override is declared here.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules.intlink;

namespace BriveTor.ASM.VirtualisationModule.VINTLNK {
    /// <summary>
    /// Rule to check OS for windows 7
    /// </summary>
    
    [AppVVersion(AppVVersion.V0_23)]
    internal class VCOM_005 : com {
        public VCOM_005(RuleGroup rule_group)
            : base(rule_group) { }
        public override string OSFunction {
            get { return "[dbo].[snap_os_windows_7]()"; }
        }
    }
}
