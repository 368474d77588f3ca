using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Extensions.Analysis;
using BriveTor.ASM.Common.Extensions.Controls;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The Solutions window lists each solution's name and template with an edit and a delete button in a third column;
    // a click on a column's header sorts the solutions by that column.
    public class SolutionListViewTests
    {
        /// <summary>
        /// Only Name varies between solutions; the other members return fixed values the view may
        /// read while filling its rows.
        /// </summary>
        class Solution : ISolution
        {
            public Solution(string name) { Name = name; }
            public string Identifier { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public string TemplateId { get { return "T"; } }
            public string TemplateName { get { return "XenDesktop 7 Upgrade"; } }
            public bool IsValid { get { return true; } }
            public ISolutionTemplate SolutionTemplate { get { return null; } }
            public AnalysisData GetAnalysisData() { return null; }
            public List<int> GetSelectionScope() { return new List<int>(); }
        }

        class Solutions : SolutionListView
        {
            /// <summary>
            /// OnColumnClick is protected; this subclass lets the test raise a header click without
            /// a mouse.
            /// </summary>
            public void ClickHeader(int column) { OnColumnClick(new ColumnClickEventArgs(column)); }
        }

        [Fact]
        public void ClickOnTheButtonsHeaderKeepsTheSolutions()
        {
            using (var view = new Solutions())
            {
                view.CreateControl();
                view.AddSolutions(new List<ISolution> { new Solution("Beta"), new Solution("Alpha") });

                // Column 2 is the buttons column; clicking its header must neither drop nor repeat
                // any solution.
                view.ClickHeader(2);

                // The names are ordered here, so the assertion checks which solutions remain, not
                // the order the click left them in.
                Assert.Equal(new[] { "Alpha", "Beta" }, view.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(n => n));
            }
        }

        [Fact]
        public void RefilledListHasTheButtonsOfItsSolutionsOnly()
        {
            using (var view = new Solutions())
            {
                view.AddSolutions(new List<ISolution> { new Solution("Beta"), new Solution("Alpha") });

                // Clearing must also remove the edit and delete buttons of the solutions it drops.
                view.ClearSolutions();
                view.AddSolutions(new List<ISolution> { new Solution("Gamma") });

                // Two buttons, Gamma's edit and delete; Beta's and Alpha's buttons must be gone.
                Assert.Equal(2, view.Controls.OfType<Button>().Count());
            }
        }
    }
}
