/*
 * Configures the inherited cmdline rule for App-V 5 by overriding two strings: a call expression
 * for the database function [dbo].[snap_os_windows_xp]() and the environment tag XPOS.
 */
using System;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules.intlink;

namespace BriveTor.ASM.VirtualisationModule.VINTLNK
{
    [AppVVersion(AppVVersion.AppV_5)]
    internal class VCMDLINE_001 : cmdline
    {
        public VCMDLINE_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        /// <summary>
        /// Returned as raw SQL text, brackets and parentheses included, so whatever consumes it
        /// must embed it in query text unchanged.
        /// </summary>
        public override string OSFunction
        {
            get
            {
                return "[dbo].[snap_os_windows_xp]()";
            }
        }

        public override string Environment
        {
            get
            {
                return "XPOS";
            }
        }
    }
}
