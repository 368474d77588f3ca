using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using HtmlAgilityPack;

namespace BriveTor.ASM.IEModule.PAGE
{
    internal class IE_PAGE_EXT_001 : WebAppRegexRule<IECaptureFile>
    {
        public IE_PAGE_EXT_001(RuleGroup rule_group,
            IFileRetriever<IECaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            Regexes = new List<String>() { @"(http|ftp|https):\/\/[\w\-_]+(?:\.[\w\-_]+)+(?:[\w\-\.,@?^=%&amp;:/~\+#]*[\w\-\@?^=%&amp;/~\+#])?" };
        }
        
        private const string NameW3org = "www.w3.org";

        /// <summary>
        /// Assigned once per run in ProcessApplications and reused for every file written
        /// afterwards, so it has to be set before base.ProcessApplications runs.
        /// </summary>
        private string zones;

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            zones = WebAppModule.GetZones(tran, caller, WebAppModule.SETTINGS.WEB_ZONES_INFO_FOUND, WebAppModule.ACTIONS.ADDITIONAL_INFO);
            base.ProcessApplications(tran, caller);
        }

        protected override bool FilterFile(IECaptureFile file)
        {
            return file.FileType != FileType.JPEG && file.IE7Mode == Modes.Standards;
        }

        protected override void FilterMatches(List<Match> matches, string text)
        {
            foreach (var match in matches.Where(match => match.Value.ToLower().Contains(NameW3org)).ToArray())
            {
                matches.Remove(match);
            }
        }

        protected override void ProvideAdditionalCellFields(CellFields cellFields)
        {
            cellFields.Add("Zones");
        }

        protected override void WriteDataToCells(Cell cell, CaptureFile file, List<Match> matches)
        {
            base.WriteDataToCells(cell, file, matches);
            // Only the microcell at the highest index gets the zones value, which is why the base
            // call that writes the cell comes first.
            cell.Microcells[cell.MicrocellCount - 1]["Zones"] = zones;
        }
    }
}
