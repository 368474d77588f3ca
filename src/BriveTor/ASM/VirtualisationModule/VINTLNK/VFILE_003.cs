/*
 * Configures the file rule base for Server 2003. OSFunction returns the SQL call
 * [dbo].[snap_os_windows_server_2003]() and Environment returns the label Server2003OS.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules.intlink;

namespace BriveTor.ASM.VirtualisationModule.VINTLNK
{
    [AppVVersion(AppVVersion.V0_23)]
    internal class VFILE_003 : file
    {
        public VFILE_003(RuleGroup rule_group)
            : base(rule_group)
        {
        }
        public override string OSFunction
        {
            get { return "[dbo].[snap_os_windows_server_2003]()"; }
        }
        public override string Environment
        {
            get { return "Server2003OS"; }
        }
    }
}
