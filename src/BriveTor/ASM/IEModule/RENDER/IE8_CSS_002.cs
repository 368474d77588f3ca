/*
 * Reports CSS that uses the v\: prefix, either as v\:* { or before a word. The layout zones are
 * added to each reported cell.
 */
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.IEModule.RENDER
{
	internal class IE8_CSS_002 : CssRegexRule<IECaptureFile>
	{
		public IE8_CSS_002(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever) : base(rule_group, fileRetriever,
			@"(?<capture>\bv\\:)\s*?(?:\*\s*\{|\w*?\b)")
		{}

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Zones are fetched before the base pass, which writes the cells.
            zones = WebAppModule.GetZones(tran, caller, WebAppModule.SETTINGS.WE_RENDER_AFFECTS_LAYOUT, WebAppModule.ACTIONS.SUGGEST_REMEDIATION);
            base.ProcessApplications(tran, caller);
        }

        protected override void ProvideAdditionalCellFields(CellFields cellFields)
        {
            // Declares the Zones column.
            cellFields.Add("Zones");
        }

        protected override void WriteDataToCells(Cell cell, CaptureFile file, List<System.Text.RegularExpressions.Match> matches)
        {
            base.WriteDataToCells(cell, file, matches);
            // Runs after the base so the last microcell belongs to this file.
            cell.Microcells[cell.MicrocellCount - 1]["Zones"] = zones;
        }

        /// <summary>
        /// Shared by all cells written during one ProcessApplications call.
        /// </summary>
        private string zones;
	}
}
