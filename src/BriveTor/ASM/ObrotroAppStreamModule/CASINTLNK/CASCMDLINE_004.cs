/*
 * Binds the inherited cmdline rule to one operating system snapshot. Its only members besides the
 * constructor are two overrides: OSFunction returns the SQL function call text
 * [dbo].[snap_os_windows_server_2008]() and Environment returns the label Server2008OS.
 */
#define TRACE

namespace BriveTor.ASM.ObrotroAppStreamModule.CASINTLNK
{
    using System;
    using System.Security.Cryptography;

    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.RuleModules;
    using BriveTor.ASM.Common.RuleModules.intlink;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using RuleAttribute = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Attributes.RuleAttribute;

    [Rule]
    class CASCMDLINE_004 : cmdline
    {
        public CASCMDLINE_004( RuleGroup rule_group )
            : base( rule_group )
        {
        }

        public override string OSFunction
        {
            // Bracket-quoted SQL function call with an empty argument list, returned as plain
            // text.
            get { return "[dbo].[snap_os_windows_server_2008]()"; }
        }

     public override string Environment
        {
            get { return "Server2008OS"; }
        }
    }
}
