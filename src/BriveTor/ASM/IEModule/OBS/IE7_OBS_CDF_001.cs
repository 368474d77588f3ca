/*
 * Flags IE capture files containing an href whose quoted value ends in ".cdf". The constructor
 * sets the match pattern and a SQL pre-filter word for WebAppRegexRule.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule.OBS
{
    class IE7_OBS_CDF_001 : WebAppRegexRule<IECaptureFile>
    {
        public IE7_OBS_CDF_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            Regexes = new List<string>
                          {
                              @"\bhref\b\s*=\s*[""']\s*[\w/:.\-]+\.cdf\s*[""']",
                          };

            // The word "cdf" is passed to the base as PreFilterSqlWords.
            PreFilterSqlWords = new List<String>
                                    {
                                        @"cdf"
                                    };
        }
  }
}
