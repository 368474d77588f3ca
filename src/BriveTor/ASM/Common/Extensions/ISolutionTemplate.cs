/*
 * Plugin contract for one kind of solution: it creates, edits and deletes solutions, keeps their
 * list, fills the host's menu, and saves and reads application selections and report data per
 * solution. Instantiate takes a host, and Holder exposes an IPluginHolder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.Extensions.Analysis;
using BriveTor.ASM.Common.Reporting;

namespace BriveTor.ASM.Common.Extensions
{
    public interface ISolutionTemplate
    {
        string Id { get; }
        void Activate();
        string Name { get; set; }
        string Description { get; set; }
        string TitleDescription { get; set; }
        /// <summary>
        /// When false, SolutionTemplateListView appends "(not licensed)" to the name and disables
        /// the row's add button.
        /// </summary>
        bool Enable { get; }
        void Instantiate(IPluginHolder form);
        void PopulateMenu(IMenu menu);
        ISolution Create(Form owner);
        void Edit(ISolution solution);
        void Delete(ISolution solution);
        
        /// <summary>
        /// Exposed read-only, so callers change the list through AddSolution and DeleteSolution.
        /// </summary>
        ReadOnlyCollection<ISolution> Solutions { get; }
        void AddSolution(ISolution solution);
        void DeleteSolution(ISolution solution);

        IPluginHolder Holder { get; }
        IAnalysisDataProvider AnalysisDataPovider { get; }
        // Selection Manipulation
        void SaveSelection(List<int> selection, ISolution forSolution);
        List<int> GetSelection(ISolution targetSolution);

        // Report Data
        List<CoreReportData> GetReportsData(ISolution forSolution);

        Image GetIcon();
        event EventHandler Config;
        event EventHandler Activated;
    }
}
