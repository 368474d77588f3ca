/*
 * Lists solution templates as rows in a two-column details view, with a small add button in the
 * second column of each row that raises OnNew with that row's template. AddTemplates fills the
 * list and ClearTemplates empties it along with the buttons. Unlicensed templates are still
 * listed, with a note after the name and their button disabled. Clicking a header re-sorts the
 * rows, alternating the direction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.ViewModel;

namespace BriveTor.ASM.Common.Extensions.Controls
{
    public class SolutionTemplateListView : ListViewWithControls
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private ColumnHeader colName;
        private ColumnHeader colButtons;

        #endregion

        #region Events

        /// <summary>
        /// Raised when a row's add button is clicked, carrying that row's template.
        /// </summary>
        public event EventHandler<DataEventArgs<ISolutionTemplate>> OnNew;
        
        #endregion

        #region Public Methods

        public SolutionTemplateListView()
        {
            InitializeComponent();
            ShowItemToolTips = true;
        }

        public void AddTemplates(List<ISolutionTemplate> templates)
        {
            templates.ForEach(AddTemplate);
        }

        public void ClearTemplates()
        {
            // Each item's embedded controls are removed through the base class while the items
            // still exist, then the rows themselves are cleared.
            foreach (ListViewItem item in Items)
                RemoveListViewItemControls(item);
            Items.Clear();
        }
        #endregion

        #region Private Methods

        private void AddTemplate(ISolutionTemplate template)
        {
            var name = !template.Enable ? string.Format("{0} (not licensed)", template.Name) : template.Name;

            var item = new ListViewItem(new[] {name})
                           {
                               Tag = template,
                               ToolTipText = template.Description
                           };
            Items.Add(item);

            var btnNew = new global::BriveTor.ASM.Common.Controls.BriveTorStyledButton
                             {
                                 Image = Images.add,
                                 ImageSize = new System.Drawing.Size(16, 16),
                                 Size = new System.Drawing.Size(16, 16),
                                 Enabled = template.Enable
                             };
            btnNew.Click += (o, e) => RaiseTemplateNew(template);
            // The item is added first so that IndexOf can find its row. The button goes into
            // column 1, the button column, so the third template gets row index 2.
            AddControl(btnNew, 1, Items.IndexOf(item), new System.Drawing.Point(0, 0));
        }

        private void RaiseTemplateNew(ISolutionTemplate template)
        {
            // With no subscriber, a click does nothing.
            if (OnNew != null)
                OnNew(this, new DataEventArgs<ISolutionTemplate>(template));
        }

        private void SolutionTemplateListViewDrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Only the button column's header is painted blank; the others draw normally.
            if (e.ColumnIndex != colButtons.Index)
                e.DrawDefault = true;
            else
                e.DrawBackground();
        }

        private void SolutionListViewDrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // OwnerDraw is on, so rows are told to draw the default way.
            e.DrawDefault = true;
        }

        private void SolutionListViewColumnClick(object sender, ColumnClickEventArgs e)
        {
            // The sorter takes the current Sorting value, which is flipped afterwards, so
            // successive clicks alternate. Column 0 is passed whichever header was clicked.
            ListViewItemSorter = new ListViewItemComparer(0, Sorting);
            Sort();
            Sorting = Sorting == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The 20-pixel button column fits the 16-pixel add buttons, and OwnerDraw lets the header
        /// handler blank that column's title.
        /// </summary>
        private void InitializeComponent()
        {
            colName = new ColumnHeader();
            colButtons = new ColumnHeader();
            SuspendLayout();
            colName.Text = "Name";
            colName.Width = 140;
            colButtons.Width = 20;
            colButtons.Text = "";
            Columns.AddRange(new[] {colName, colButtons});
            View = View.Details;
            OwnerDraw = true;
            DrawColumnHeader += SolutionTemplateListViewDrawColumnHeader;
            DrawItem += SolutionListViewDrawItem;
            ColumnClick += SolutionListViewColumnClick;
            ResumeLayout(false);
        }

        #endregion
    }
}
