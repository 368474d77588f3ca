/*
 * Runs a fixed set of compiled, case-insensitive, single-line regular expressions over a capture
 * file's text and turns each distinct match into a report row, either as a plain dictionary
 * (Process) or as a Microcell (ProcessMicrocell). Both paths gather every match from every regex
 * and drop those IsNeeded rejects. They then pass the list through WebAppModule.FilterOutComments,
 * and deduplicate and convert what remains match by match. Subclasses shape the output through the
 * protected virtual hooks: IsNeeded, GetCaptures, the per-match converters, and the paired
 * SetMicrocellStructure and FillMicrocell.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.webapps;

namespace BriveTor.ASM.Common.RuleModules
{
    public class RegexProcessor : IProcessor
    {
        private List<string> _regExpressions;
        private List<Regex> _regexes;

        /// <summary>
        /// Applied to every pattern in the constructor, so with Singleline a dot also matches
        /// newlines and a trailing .* runs to the end of the text.
        /// </summary>
        private RegexOptions _regexOptions = RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Compiled;

        public RegexProcessor(IEnumerable<string> regExpressions)
        {
            _regExpressions = regExpressions.ToList();
            // Each pattern is compiled here, so an invalid one throws ArgumentException when the
            // processor is built rather than while processing.
            _regexes = _regExpressions.Select(r => new Regex(r, _regexOptions)).ToList();
        }

        public RegexProcessor(params string[] regExpressions)
            : this(regExpressions.OfType<string>())
        {
        }

        public IEnumerable<Dictionary<string, string>> Process(CaptureFile captureFile)
        {
            List<Match> matches = _regexes.SelectMany(r => r.Matches(captureFile.Text).OfType<Match>().Where(IsNeeded)).ToList();
            WebAppModule.FilterOutComments(matches, captureFile);

            return MatchesToDict(matches, captureFile);
        }

        public IEnumerable<Microcell> ProcessMicrocell(CaptureFile captureFile)
        {
            List<Match> matches = _regexes.SelectMany(r => r.Matches(captureFile.Text).OfType<Match>().Where(IsNeeded)).ToList();
            WebAppModule.FilterOutComments(matches, captureFile);

            return MatchesToMicrocell(matches, captureFile);
        }

        protected virtual bool IsNeeded(Match match)
        {
            return true;
        }

        protected virtual IEnumerable<Capture> GetCaptures(Match match)
        {
            if (match == null)
                return Enumerable.Empty<Capture>();

            // Skip(1) drops group 0, the whole match, so only explicit groups are reported;
            // DefaultIfEmpty falls back to the match itself when the pattern has none. Example:
            // "a(b)" on "ab" yields "b", while "ab" yields "ab". Groups that did not take part are
            // still returned, with an empty value.
            return match.Groups.OfType<Capture>().Skip(1).DefaultIfEmpty(match);
        }

        protected virtual Dictionary<string, string> MatchToDict(Match match, CaptureFile captureFile)
        {
            List<Capture> captures = GetCaptures(match).Distinct(new CaptureComparer()).ToList();

            return
                new Dictionary<string, string>
                {
                    { "file_id", captureFile.FileID },
                    { "Filename", captureFile.FileName },
                    { "Path", captureFile.Path },
                    { "Matches", string.Join(",", captures.Select(c => c.Value).ToArray()) },
                    { "matchesWithIndexes", string.Join(",", captures.Select(FormatHelper.ForReport).ToArray()) }
                };

        }

        protected virtual Microcell MatchToMicrocell(Match match, CaptureFile captureFile)
        {
            List<Capture> captures = GetCaptures(match).Distinct(new CaptureComparer()).ToList();

            // The field list is built before the Microcell so that every key FillMicrocell writes
            // is already declared; an override that writes a new key must add its field in
            // SetMicrocellStructure as well.
            CellFields fields = SetMicrocellStructure();

            return FillMicrocell(captureFile, captures, fields);
        }

        protected virtual Microcell FillMicrocell(CaptureFile captureFile, List<Capture> captures, CellFields cellFields)
        {
            Microcell micro = new Microcell(cellFields);

            micro["file_id"] = captureFile.FileID;
            micro["Filename"] = captureFile.FileName;
            micro["Path"] = captureFile.Path;

            micro["Matches"] = string.Join(",", captures.Select(c => c.Value).ToArray());
            micro["matchesWithIndexes"] = string.Join(",", captures.Select(FormatHelper.ForReport).ToArray());

            return micro;
        }

        protected virtual CellFields SetMicrocellStructure()
        {
            CellFields fields = new CellFields();

            fields.Add("file_id");
            fields.Add("Filename");
            fields.Add("Path");
            fields.Add("Matches");
            fields.Add("matchesWithIndexes");

            return fields;
        }

        private IEnumerable<Dictionary<string, string>> MatchesToDict(IEnumerable<Match> matches, CaptureFile captureFile)
        {
            // Matches from all regexes are handled as Capture objects and collapsed by
            // CaptureComparer before being cast back; rows are produced lazily, one per remaining
            // match, only as the caller enumerates.
            foreach (Match match in matches.OfType<Capture>().Distinct(new CaptureComparer()))
                yield return MatchToDict(match, captureFile);
        }

        private IEnumerable<Microcell> MatchesToMicrocell(IEnumerable<Match> matches, CaptureFile captureFile)
        {
            foreach (Match match in matches.OfType<Capture>().Distinct(new CaptureComparer()))
                yield return MatchToMicrocell(match, captureFile);
        }
    }
}
