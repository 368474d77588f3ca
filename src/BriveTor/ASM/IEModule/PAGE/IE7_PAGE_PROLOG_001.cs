/*
 * Flags an XML prolog that is followed on the next line by a DOCTYPE. The "<?" in the pattern
 * makes "<" optional, so for "<?xml version="1.0"?>", then CRLF, then "<!DOCTYPE html>", group 1
 * captures "xml version="1.0"?>". The line break must be CRLF; a bare LF does not match.
 */
namespace BriveTor.ASM.IEModule.PAGE
{
    using ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using ASM.Common.RuleModules;
    using ASM.Common.RuleModules.Rules;
    using ASM.Common.RuleModules.WebApplicationModules;

    using System.Collections.Generic;

    class IE7_PAGE_PROLOG_001 : WebAppRegexRule<IECaptureFile>
    {
        List<string> regex = new List<string>() { @"\s*(<?xml.*)(?:\r\n)\s*<!DOCTYPE" };
        List<string> preFilter = new List<string>() { "xml", "DocType" };
        
        public IE7_PAGE_PROLOG_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            this.Regexes = regex;
            this.PreFilterSqlWords = preFilter;
        }

        protected override bool FilterFile(IECaptureFile file)
        {
            return (file.FileType != 0);
        }
    }
}
