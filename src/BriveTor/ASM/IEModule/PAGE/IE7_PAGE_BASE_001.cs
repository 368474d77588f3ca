/*
 * Reports "<base>" tags that are not found inside a head element. The plain base pattern first
 * matches every base tag. FilterMatches then drops each match whose position equals a base tag
 * that validBaseRegex finds within a head.
 */
namespace BriveTor.ASM.IEModule.PAGE
{
    using Common.RuleModules.Rules;

    using ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using ASM.Common.RuleModules;
    using ASM.Common.RuleModules.WebApplicationModules;

    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    class IE7_PAGE_BASE_001 : WebAppRegexRule<IECaptureFile>
    {
        // Match a base tag contained in a head tag
        Regex validBaseRegex = new Regex(@"<head\b[^>]*?>.*(?!</head>)(?<base><base\b[^>]*?>).*?</head>", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        List<string> _preFilter = new List<string>() { "head", "base" };

        private static readonly List<string> regExpressions = new List<string>
                {
                    @"<base\b[^>]*?>"                                                   //matches "<base ...>"                    
                };
        
        public IE7_PAGE_BASE_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            this.Regexes = regExpressions;
            this.PreFilterSqlWords = _preFilter;
        }

        protected override bool FilterFile(IECaptureFile file)
        {
            return (file.FileType != 0);
        }

        protected override void FilterMatches(List<Match> matches, string text)
        {
            // Nothing can be dropped when there are no matches, or when no base tag sits inside a
            // head.
            if (matches.Count == 0) return;

            // Find the base tags inside a head tag and drop the matches at the same position
            var validMatches = validBaseRegex.Matches(text).Cast<Match>().ToList();
            if (validMatches.Count == 0) return;

            // Iterates over a copy, because removing from a list during a foreach over that same
            // list throws. Example: for "<head><base href='a'></head><body><base href='b'>" the
            // matches start at 6 and 34. The valid base group starts at 6, so only the match at 34
            // stays.
            foreach (var match in matches.ToArray())
            {
                var removeMatch = validMatches.FirstOrDefault(vm => vm.Groups["base"].Index == match.Index);
                if (removeMatch != null)
                    matches.Remove(match); // remove the match
            }
            
        }
    }
}
