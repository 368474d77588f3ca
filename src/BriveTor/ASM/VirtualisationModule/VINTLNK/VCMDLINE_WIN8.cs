/*
 * Configures the cmdline rule base for Windows 8. OSFunction returns [dbo].[snap_os_windows_8]()
 * and Environment returns Win8OS, both as fixed strings.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules.intlink;

namespace BriveTor.ASM.VirtualisationModule.VINTLNK
{
    [AppVVersion(AppVVersion.V0_16)]
    internal class VCMDLINE_WIN8 : cmdline
    {
        public VCMDLINE_WIN8(RuleGroup rule_group) : base(rule_group) { }
        public override string OSFunction { get { return "[dbo].[snap_os_windows_8]()"; } }
        public override string Environment { get { return "Win8OS"; } }
    }
}
