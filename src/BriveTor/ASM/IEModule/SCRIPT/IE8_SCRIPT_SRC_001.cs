/*
 * Finds <script> tags whose src attribute holds an absolute URL with a scheme. The pattern goes to
 * the WebAppRegexRule base, and FilterFile restricts it to HTML files in IE8 document mode.
 */
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.webapps;


namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE8_SCRIPT_SRC_001 : WebAppRegexRule<IECaptureFile>
    {
        public IE8_SCRIPT_SRC_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever)

            : base(rule_group, fileRetriever)
        {
            this.Regexes = new List<string>()
            {
                @"<script[^>]*?src\s*=\s*(?<url>[""'][a-z0-9+.\-]*://[^""']*[""'])"
            };

        }

        /// <summary>
        /// True only when the file is HTML and its IE8Mode is DOCUMENT.
        /// </summary>
        protected override bool FilterFile(IECaptureFile file)
        {
            return ((file.FileType == FileType.HTML)
                    && (file.IE8Mode == Modes.DOCUMENT));
        }

    }
}
