using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BriveTor.ASM.Import.Controls;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The import grids' Status and Progress cells hold the row's ProcessingFile; their columns' editors show it with the
    // grid's status and progress controls (the status image and text, the progress bar and its part's status).
    public class WebImportGridTests
    {
        static Control Field(Control owner, string name)
        {
            // The editors' controls are private fields of the view, so they are read by
            // reflection.
            return (Control)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void StatusAndProgressCellsShowTheFileAsTheirEditorsControlsDo()
        {
            // A new empty folder for each test, deleted in finally even when an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), "WebImportGridTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (var form = new Form { Size = new Size(900, 300) })
                {
                    var view = new WebImportGrid { Dock = DockStyle.Fill };
                    form.Controls.Add(view);
                    form.Show();
                    // One folder gives one row, so Rows[0] below is that folder's row.
                    view.LoadData(new[] { folder });
                    var grid = (UltraGrid)view.Controls.Find("gridWebImport", true)[0];
                    // Painting makes the Status and Progress editors draw row 0, which is what
                    // hands them the row's ProcessingFile.
                    grid.DrawToBitmap(new Bitmap(grid.Width, grid.Height), grid.ClientRectangle);

                    object file = grid.Rows[0].Cells["ProcessingFile"].Value;
                    Control status = Field(view, "importStatusCtl2");
                    Control progress = Field(view, "importProgressCtl2");
                    // The same object as the cell's, not a copy.
                    Assert.Same(file, status.GetType().GetProperty("ProcessingFile").GetValue(status));
                    Assert.Same(file, progress.GetType().GetProperty("ProcessingFile").GetValue(progress));
                    // A file not yet processed shows "Not started" on the progress control's first
                    // child.
                    Assert.Equal("Not started", progress.Controls[0].Text);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // Marking the rows of the selected cells reports those rows' numbers to the view.
        [Fact]
        public void MarkingTheSelectedCellsReportsTheirRows()
        {
            string folder = Path.Combine(Path.GetTempPath(), "WebImportGridTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "first"));
            Directory.CreateDirectory(Path.Combine(folder, "second"));
            try
            {
                using (var form = new Form { Size = new Size(900, 300) })
                {
                    var view = new WebImportGrid { Dock = DockStyle.Fill };
                    form.Controls.Add(view);
                    form.Show();
                    view.LoadData(new[] { Path.Combine(folder, "first"), Path.Combine(folder, "second") });
                    int[] reported = null;
                    view.SelectionChanged += ids => reported = ids;
                    var grid = (UltraGrid)view.Controls.Find("gridWebImport", true)[0];

                    // Only the chosen cell is selected, so a single row is reported.
                    grid.Selected.Cells.Clear();
                    grid.Rows[1].Cells["ApplicationName"].Selected = true;
                    view.MarkSelection();

                    // The second row, Rows[1], is reported as 2, one more than its index.
                    Assert.Equal(new[] { 2 }, reported);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ProgressCellOfNoWidthShowsNoProgress()
        {
            string folder = Path.Combine(Path.GetTempPath(), "WebImportGridTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (var form = new Form { Size = new Size(900, 300) })
                {
                    var view = new WebImportGrid { Dock = DockStyle.Fill };
                    form.Controls.Add(view);
                    form.Show();
                    view.LoadData(new[] { folder });
                    var grid = (UltraGrid)view.Controls.Find("gridWebImport", true)[0];
                    object file = grid.Rows[0].Cells["ProcessingFile"].Value;
                    Control progress = Field(view, "importProgressCtl2");
                    // With no width, the bar must stay at 0 rather than take a position from that
                    // width.
                    progress.Width = 0;

                    // Set directly rather than by painting, so the zero width is what the control
                    // sees.
                    progress.GetType().GetProperty("ProcessingFile").SetValue(progress, file);

                    Assert.Equal(0, ((Infragistics.Win.UltraWinProgressBar.UltraProgressBar)progress.Controls[0]).Value);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
