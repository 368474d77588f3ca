/*
 * Flags script that passes a double-quoted markup string to createElement, as in
 * createElement("<div>"), and adds a Zones value to the reported cells. ProcessApplications stores
 * the zones before base processing, ProvideAdditionalCellFields declares the column, and
 * WriteDataToCells copies the stored value into it.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using System.Text.RegularExpressions;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;

namespace BriveTor.ASM.IEModule.SCRIPT
{
    class IE9_SCRIPT_DOM_001 : JavaScriptRegexRule<IECaptureFile>
    {
        private string zones;
        public IE9_SCRIPT_DOM_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever) : 
            base(rule_group, fileRetriever, @"(\.createElement\s*?\(\s*?""\s*?<)")
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // Set before the base call so that any WriteDataToCells during that call reads this
            // run's zones rather than an earlier value.
            this.zones = WebAppModule.GetZones(tran, caller, WebAppModule.SETTINGS.COMPAT_MODE, WebAppModule.ACTIONS.IE_NAV_RENDERING);
            base.ProcessApplications(tran, caller);
        }

        protected override void ProvideAdditionalCellFields(CellFields cellFields)
        {
            cellFields.Add("Zones");
        }

        protected override void WriteDataToCells(Cell cell, CaptureFile file, List<Match> matches)
        {
            base.WriteDataToCells(cell, file, matches);
            // Writes to the newest microcell, so it relies on the base call having added at least
            // one; the key must match the name declared in ProvideAdditionalCellFields.
            cell.Microcells[cell.MicrocellCount - 1]["Zones"] = zones;
        }
    }
}
