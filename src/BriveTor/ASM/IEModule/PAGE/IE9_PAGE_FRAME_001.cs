/*
 * Flags iframe tags that carry "height: 100%", with spaces allowed around the colon, and adds a
 * zones string to each result cell. ProcessApplications reads the zones before the base runs.
 * ProvideAdditionalCellFields declares the Zones field, and WriteDataToCells fills it on the last
 * microcell.
 */
namespace BriveTor.ASM.IEModule.PAGE
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.RegularExpressions;
    using ASM.BusinessLogic;
    using ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using ASM.Common.RuleModules;
    using ASM.Common.RuleModules.Rules;
    using ASM.Common.RuleModules.webapps;
    using ASM.Common.RuleModules.WebApplicationModules;
    using ASM.DataLayer.BaseLayer;

    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "There are no fields to dispose")]
    internal class IE9_PAGE_FRAME_001 : WebAppRegexRule<IECaptureFile>
    {
        /// <summary>
        /// Holds the zones from the most recent ProcessApplications call; every cell written
        /// afterwards receives that same value.
        /// </summary>
        private string zones;

        public IE9_PAGE_FRAME_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            // For '<IFRAME src="a.htm" style="height:100%">' the match ends at the first ">" after
            // the height, because the closing .*? is lazy.
            Regexes = new List<string> { @"\<IFRAME.*?height\s*:\s*100%.*?\>" };
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            zones = WebAppModule.GetZones(tran, caller, WebAppModule.SETTINGS.RESTRICTEDSITES, WebAppModule.ACTIONS.REQUIRESSL);
            base.ProcessApplications(tran, caller);
        }

        protected override void ProvideAdditionalCellFields(CellFields cellFields)
        {
            cellFields.Add("Zones");
        }

        protected override void WriteDataToCells(Cell cell, CaptureFile file, List<Match> matches)
        {
            base.WriteDataToCells(cell, file, matches);
            // Writes to the microcell at MicrocellCount - 1, using the "Zones" key declared in
            // ProvideAdditionalCellFields.
            cell.Microcells[cell.MicrocellCount - 1]["Zones"] = zones;
        }


        protected override bool FilterFile(IECaptureFile file)
        {
            return (file.FileType != 0);
        }
    }
}
