/*
 * Configures the cmdline rule base for Server 2008 R2. OSFunction returns
 * [dbo].[snap_os_windows_server_2008R2]() and Environment returns Server2008R2OS, both as fixed
 * strings.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules.intlink;

namespace BriveTor.ASM.VirtualisationModule.VINTLNK
{
    [AppVVersion(AppVVersion.V0_7)]
    internal class VCMDLINE_WIN2008R2 : cmdline
    {
        public VCMDLINE_WIN2008R2(RuleGroup rule_group) : base(rule_group) { }
        public override string OSFunction { get { return "[dbo].[snap_os_windows_server_2008R2]()"; } }
        public override string Environment { get { return "Server2008R2OS"; } }
    }
}
