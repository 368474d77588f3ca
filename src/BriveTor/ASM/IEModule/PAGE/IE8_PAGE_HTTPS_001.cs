using System.Diagnostics.CodeAnalysis;

namespace BriveTor.ASM.IEModule.PAGE
{
    using ASM.BusinessLogic;
    using ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using ASM.Common.RuleModules;
    using ASM.Common.RuleModules.Rules;
    using ASM.Common.RuleModules.webapps;
    using ASM.Common.RuleModules.WebApplicationModules;
    using ASM.DataLayer.BaseLayer;

    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "There are no fields to dispose")]
    internal class IE8_PAGE_HTTPS_001 : WebAppRegexRule<IECaptureFile>
    {

        private const string NameGroupHttp = "http";
        private const string NameGroupHttps = "https";
        /// <summary>
        /// Set by ProcessApplications and read by WriteDataToCells, so it holds the value from the
        /// most recent ProcessApplications call.
        /// </summary>
        private string zones;

        public IE8_PAGE_HTTPS_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            Regexes = new List<string> { @"(?<http>http://).*?(?<https>https://)|(?<https>https://).*?(?<http>http://)" };
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            zones = WebAppModule.GetZones(tran, caller, WebAppModule.SETTINGS.RESTRICTEDSITES, WebAppModule.ACTIONS.REQUIRESSL);
            base.ProcessApplications(tran, caller);
        }

        protected override bool FilterFile(IECaptureFile file)
        {
            return (file.FileType != 0);
        }

        /// <summary>
        /// Each match adds two captures, http first and then https, whatever their order in the
        /// text; null matches give an empty list.
        /// </summary>
        protected override IEnumerable<Capture> GetCaptures(List<Match> matches)
        {
            List<Capture> captures = new List<Capture>();
            if (matches != null)
            {
                foreach (Match match in matches)
                {
                    captures.Add(match.Groups[NameGroupHttp]);
                    captures.Add(match.Groups[NameGroupHttps]);
                }
            }
            return captures;
        }

        protected override void ProvideAdditionalCellFields(CellFields cellFields)
        {
            cellFields.Add("Zones");
        }

        protected override void WriteDataToCells(Cell cell, CaptureFile file, List<Match> matches)
        {
            base.WriteDataToCells(cell, file, matches);
            // Writes to the microcell at MicrocellCount - 1; with three microcells, index 2 gets
            // the value. The key matches the "Zones" field added in ProvideAdditionalCellFields.
            cell.Microcells[cell.MicrocellCount - 1]["Zones"] = zones;
        }
    }
}
