/*
 * Scans work files for regex matches and writes one report cell per application.
 * ProcessApplications fetches files for the caller's application IDs, optionally narrowed by
 * PreFilterSqlWords and SqlFilterCondition. Each file then passes through FilterFile, FindMatches,
 * FilterMatches and optional comment filtering, and any surviving matches become a single
 * Microcell. Microcells collect in a Cell that is handed to the caller whenever the application ID
 * changes and once more at the end. Subclasses must set Regexes before processing and adjust
 * behaviour through the protected virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.spt;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Common.RuleModules.Rules
{
    using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;

    /// <summary>
    /// Sub-classes may supply a SqlFilterCondition and pre-filter words so that the regexes
    /// are searched in a pre-filtered list of work files instead of having to read them all.
    /// </summary>
    public class WebAppRegexRule<TFile> : RulePropertiesImplementation where TFile : CaptureFile
    {
        private List<Regex> regexList;
        private IEnumerable<string> preFilterSqlWords;

        /// <summary>
        /// Read when Regexes is assigned, so a subclass that changes these options must do so
        /// before setting Regexes.
        /// </summary>
        protected RegexOptions RegexOptions = (System.Text.RegularExpressions.RegexOptions.IgnoreCase
                                            | System.Text.RegularExpressions.RegexOptions.Compiled
                                            | System.Text.RegularExpressions.RegexOptions.Singleline);
        protected SqlFilterCondition sqlFilterCondition;
        protected IFileRetriever<TFile> _fileRetriever;

        public WebAppRegexRule(RuleGroup ruleGroup, IFileRetriever<TFile> fileRetriever)
            : base(ruleGroup)
        {
            _fileRetriever = fileRetriever;
        }

        protected SqlFilterCondition SqlFilterCondition
        {
            get { return sqlFilterCondition; }
            set { sqlFilterCondition = value; }
        }

        protected List<Regex> CompiledRegexes
        {
            get { return regexList; }
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            //proxy for ReportDataGenerator to realease generic-type dependency
            ProcessApplications(tran, (IReportDataGenerator)caller);
        }

        public void ProcessApplications(Transaction tran, IReportDataGenerator caller)
        {
            Cell cell = null;
            // Int32.MaxValue stands for no application yet, so the first matching file with any
            // other AppID triggers SaveCell, which creates the cell.
            int app = Int32.MaxValue;


            foreach (TFile file in _fileRetriever.Retrieve(tran, caller.ApplicationIDs, preFilterSqlWords, sqlFilterCondition))
            {
                if (FilterFile(file))
                    continue;

                List<Match> matches = FindMatches(file);

                FilterMatches(matches, file.Text);

                if (FilterOutComments())
                    WebAppModule.FilterOutComments(matches, file);

                if (matches.Count == 0)
                    continue;

                // Files are grouped by consecutive AppID: for AppIDs 3, 3, 5 the first two files
                // fill one cell, and the change to 5 sends that cell for app 3 and reuses it for
                // app 5. A non-numeric AppID makes Int32.Parse throw FormatException.
                int thisApp = Int32.Parse(file.AppID);

                if (app != thisApp)
                {
                    SaveCell(tran, caller, app, ref cell);
                    app = thisApp;
                }

                WriteDataToCells(cell, file, matches);
            }
            // Sends the last application's cell; if no file produced matches, this runs with a
            // null cell and Int32.MaxValue as the application ID.
            PropagateCell(tran, caller, cell, app);
        }

        protected List<string> Regexes
        {
            set
            {
                // Compiles every pattern with the current RegexOptions; until this is set,
                // regexList is null and FindMatches throws NullReferenceException.
                regexList = value.Select(r => new Regex(r, RegexOptions)).ToList();
            }
        }

        protected IEnumerable<string> PreFilterSqlWords
        {
            get { return preFilterSqlWords; }
            set { preFilterSqlWords = value; }
        }

        protected virtual bool FilterFile(TFile file)
        {
            return false;
        }

        protected virtual bool FilterOutComments()
        {
            return true;
        }



        protected virtual void FilterMatches(List<Match> matches, string text)
        {

        }

        protected virtual IEnumerable<Capture> GetCaptures(List<Match> matches)
        {
            if (matches == null || matches.Count == 0)
                return Enumerable.Empty<Capture>();
            // Flattens groups from all matches in the file, skipping group 0 unless a match has no
            // explicit groups, in which case the whole match is used.
            return matches.SelectMany(m => m.Groups.OfType<Capture>().Skip(1).DefaultIfEmpty(m));
        }

        protected virtual void WriteDataToCells(Cell cell,CaptureFile file, List<Match> matches)
        {

            // Unlike RegexProcessor, all matches of one file go into a single Microcell,
            // deduplicated with CaptureComparer.
            List<Capture> outputs = GetCaptures(matches).Distinct(new CaptureComparer()).ToList();

            CellFields cellFields = new CellFields();

            cellFields.Add("file_id");
            cellFields.Add("Filename");
            cellFields.Add("Path");
            cellFields.Add("Matches");
            cellFields.Add("matchesWithIndexes");

            // Subclasses may declare extra fields here, but this method fills only the five fields
            // above.
            ProvideAdditionalCellFields(cellFields);

            Microcell micro = new Microcell(cellFields);

            micro["file_id"] = file.FileID;
            micro["Filename"] = file.FileName;
            micro["Path"] = file.Path;

            micro["Matches"] = string.Join(",", outputs.Select(c => c.Value).ToArray());
            micro["matchesWithIndexes"] = string.Join(",", outputs.Select(FormatForReport).ToArray());

            cell.Add(micro);

        }


        protected virtual void ProvideAdditionalCellFields(CellFields cellFields)
        {

        }

        protected virtual List<Match> FindMatches(ICaptureFile captureFile)
        {
            return FindMatches(captureFile.Text);
        }

        protected virtual List<Match> FindMatches(string text)
        {
            return regexList.SelectMany(r => r.Matches(text).OfType<Match>()).ToList();
        }

        private static string FormatForReport(Capture capture)
        {
            // Doubled braces are literal, so Value "abc" at Index 10 with Length 3 becomes
            // "abc{{10-13}}"; the end position is exclusive.
            return string.Format("{0}{{{{{1}-{2}}}}}",capture.Value, capture.Index, capture.Index + capture.Length);
        }

        private void SaveCell(Transaction tran, IReportDataGenerator caller, int lastAppID, ref Cell cell)
        {
            // The first call only creates the cell; later calls first send the previous
            // application's cell, and Recycle then lets the same object collect the next
            // application's results.
            if (cell != null)
                PropagateCell(tran, caller, cell, lastAppID);
            else
                cell = new Cell();

            cell.Recycle();
            cell.RAG = rag;
        }

        private void PropagateCell(Transaction tran, IReportDataGenerator caller, Cell cell, int lastAppId)
        {
            caller.SetCell(tran, lastAppId, Parent.Identifier, Identifier, cell);
        }
    }
}
