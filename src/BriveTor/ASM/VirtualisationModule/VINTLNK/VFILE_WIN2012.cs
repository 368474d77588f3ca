/*
 * Configures the file2 base for Server 2012 with [dbo].[snap_os_windows_server_2012]() and the
 * label Server2012OS. With no access modifier, the class is internal.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules.intlink;

namespace BriveTor.ASM.VirtualisationModule.VINTLNK
{
    [AppVVersion(AppVVersion.V0_16)]
    class VFILE_WIN2012 : file2
    {
        public VFILE_WIN2012(RuleGroup rule_group) : base(rule_group) { }
        public override string OSFunction { get { return "[dbo].[snap_os_windows_server_2012]()"; } }
        public override string Environment { get { return "Server2012OS"; } }
    }
}
