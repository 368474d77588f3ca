/*
 * A list of SolutionPlatform objects shown as tiles. Each item shows a platform's name and
 * description and keeps the platform in its Tag. The toolbar's Crud event, wired in the designer,
 * drives the three events: Create raises OnPlatformNew without needing a selection, while Edit and
 * Delete need one selected item and pass its tagged platform on. Delete also removes that item
 * from the list. Adding and removing both end in ValidateSelection, which selects the first item
 * whenever items exist but none is selected, so the toolbar usually has a target.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using BriveTor.ASM.Common.Properties;

namespace BriveTor.ASM.Solutions.Xen.Client.Common.Controls
{
    public partial class StackOfPlatforms : UserControl
    {
        /// <summary>
        /// Handlers receive the object stored in the selected item's Tag, or null if that Tag is
        /// not a SolutionPlatform.
        /// </summary>
        public event Action<SolutionPlatform>  OnPlatformEdit;
        /// <summary>
        /// Raised before the item leaves the list, so during the handler the platform is still
        /// listed and selected.
        /// </summary>
        public event Action<SolutionPlatform>  OnPlatformDelete;
        public event Action  OnPlatformNew;


        public string Header
        {
            get { return headerLabel.Text; }
            set { headerLabel.Text = value; }
        }

        /// <summary>
        /// Only the create and delete buttons are hidden; the Crud handler below still handles
        /// those actions if they are raised.
        /// </summary>
        public void DisableCRUDDeleteAndCreate()
        {
            galnorioCrudToolStrip1.ShowCreate = galnorioCrudToolStrip1.ShowDelete = false;
        }

        public StackOfPlatforms()
        {
            InitializeComponent();
        }

        public void DeleteAllPlatforms()
        {
            lvPlatforms.Items.Clear();
        }

        /// <summary>
        /// Only selected items are searched, and an item matches when its Tag equals sp under ==.
        /// The break stops the loop at the first match, so at most one item is removed and the
        /// altered collection is not enumerated further.
        /// </summary>
        public void DeletePlatform(SolutionPlatform sp)
        {
            foreach (ListViewItem item in lvPlatforms.SelectedItems)
            {
                if ((item.Tag as SolutionPlatform) == sp)
                {
                    lvPlatforms.Items.Remove(item);
                    break;
                }
            }
            ValidateSelection();
        }

        /// <summary>
        /// On an empty list this does nothing; otherwise it keeps one item selected, choosing item
        /// 0 when the selection is empty.
        /// </summary>
        private void ValidateSelection()
        {
            if (lvPlatforms.SelectedItems.Count == 0 && lvPlatforms.Items.Count>0)
            {
                lvPlatforms.Items[0].Selected = true;
            }
        }

        public void AddPlatform(SolutionPlatform sp)
        {
            // The name fills the first column and the description the second; the third column is
            // left without text. Image index 0 refers to the single image loaded into imageList1.
            lvPlatforms.Items.Add(new ListViewItem(new string[]{sp.Name,sp.Description},0){Tag=sp});
            ValidateSelection();
        }



        public void AddPlatforms(List<SolutionPlatform> solutionPlatforms)
        {
            // Each AddPlatform call already validates the selection; the final call still runs
            // when the input list is empty.
            solutionPlatforms.ForEach(p => AddPlatform(p));
            ValidateSelection();
        }

        /// <summary>
        /// Clearing drops the selection, so after the refill the first platform becomes selected.
        /// </summary>
        public void UpdatePlatforms(List<SolutionPlatform> solutionPlatforms)
        {
            ClearPlatforms();
            AddPlatforms(solutionPlatforms);
        }

        public void ClearPlatforms()
        {
            lvPlatforms.Items.Clear();
        }

        private void galnorioCrudToolStrip1_Crud(ASM.Common.Controls.CRUDAction type)
        {
            

            // Create is handled first because it needs no selected platform.
            if  ( type == ASM.Common.Controls.CRUDAction.Create){
                if (OnPlatformNew != null)
                    OnPlatformNew();
                return;
            }

            // MultiSelect is off, so the count is 0 or 1 here, and the message appears only when
            // nothing is selected.
            if (lvPlatforms.SelectedItems.Count != 1)
            {
                MessageBox.Show( Resources.Choose_a_platform_to_edit);
                
                return;
            }

            switch (type)
            {
                case ASM.Common.Controls.CRUDAction.Delete:
                    if (OnPlatformDelete != null){
                        OnPlatformDelete(lvPlatforms.SelectedItems[0].Tag as SolutionPlatform);                       
                    }
                    // The item is removed whether or not any handler is attached.
                    DeletePlatform(lvPlatforms.SelectedItems[0].Tag as SolutionPlatform);
                    break;
                case ASM.Common.Controls.CRUDAction.Edit:
                    if (OnPlatformEdit != null)
                    {
                        OnPlatformEdit(lvPlatforms.SelectedItems[0].Tag as SolutionPlatform);                       
                    }
                    break;
                default: return;

            }

        }

        /// <summary>
        /// Stretches each tile to the list's client width and keeps its height. For example, a
        /// client width of 350 gives tiles of 350x32 when the height is the designer's 32. Widths
        /// of 0 or 1, such as during layout, are ignored.
        /// </summary>
        private void lvTargets_ClientSizeChanged(object sender, EventArgs e)
        {
            var size = lvPlatforms.ClientSize;
            if (size.Width > 1)
            {
                lvPlatforms.TileSize = new System.Drawing.Size(lvPlatforms.ClientSize.Width, lvPlatforms.TileSize.Height);
            }
        }

   }
}
