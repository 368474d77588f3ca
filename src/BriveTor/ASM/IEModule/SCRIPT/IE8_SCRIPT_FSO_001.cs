/*
 * Reports uses of Scripting.FileSystemObject and drops any that lie inside <% %> server-side
 * blocks. Each surviving match also gets a Zones column. ProcessApplications loads the zones value
 * into a field before the base scan runs. WriteDataToCells later copies that value into every cell
 * it writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE8_SCRIPT_FSO_001 : WebAppRegexRule<IECaptureFile>
    {
        /// <summary>
        /// Set in ProcessApplications and read in WriteDataToCells, so it holds the value for the
        /// current run.
        /// </summary>
        private string zones;

        public IE8_SCRIPT_FSO_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            // The first pattern finds every occurrence. The second matches only when the name sits
            // between <% and %> on one line, because the lookbehind and lookahead need those
            // markers.
            this.Regexes = new List<string>()
            {
                @"(?<pure>Scripting\.FileSystemObject)",
                @"(?<=\<%).*(?<serverSide>Scripting\.FileSystemObject).*(?=\%>)"
            };
        }

        public override void ProcessApplications(DataLayer.BaseLayer.Transaction tran, ReportDataGenerator caller)
        {
            // Must run before the base call, because the base scan calls WriteDataToCells, which
            // reads this field.
            zones = WebAppModule.GetZones(tran, caller, WebAppModule.SETTINGS.IE8_ZONESEC, WebAppModule.ACTIONS.BLOCK);
            base.ProcessApplications(tran, caller);
        }

        protected override void FilterMatches(List<Match> matches, string text)
        {
            // Keeps the matches of the server-side pattern. Match derives from Capture, so the
            // same objects are reused here.
            var serverSide = matches.Where(m => m.Groups["serverSide"].Success).OfType<Capture>();

            // Keeps a pure match only if CaptureComparer finds no equal server-side match.
            // Server-side matches never reach the result, because their pure group did not
            // succeed.
            var expf = matches.Where(m => m.Groups["pure"].Success).OfType<Capture>()
                          .Where(pureMatch => !serverSide.Contains(pureMatch, new CaptureComparer()));


            // ToList forces the lazy queries to run now; they read matches, so running them after
            // the Clear below would yield nothing.
            var captures = expf.OfType<Match>().ToList();
            

            matches.Clear();
            matches.AddRange(captures);
        }

        protected override void ProvideAdditionalCellFields(CellFields cellFields)
        {
            // Declares the Zones column that WriteDataToCells fills.
            cellFields.Add("Zones");
        }

        protected override void WriteDataToCells(Cell cell, CaptureFile file, List<Match> matches)
        {
            base.WriteDataToCells(cell, file, matches);
            // This relies on the base call having appended at least one microcell, and it writes
            // only into the last one.
            cell.Microcells[cell.MicrocellCount - 1]["Zones"] = zones;
        }
    }
}
