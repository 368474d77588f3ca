/*
 * A tree control for the Middleware group type that adds a context-menu command making the
 * selected application its group's primary. The handler records the change in
 * affectedApplicationSIds, sets the group's PrimaryApplicationId, then rewrites the captions of
 * the group and its application nodes so the new primary shows through appprimarymask and
 * groupprimarymask.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Client;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Facades;
namespace BriveTor.ASM.Applications
{
    internal class FamiliesGroupView : BaseCollectionControl
    {
        private System.ComponentModel.IContainer components;

        public FamiliesGroupView()
            : base(ApplicationGroupType.Middleware) {
            InitializeComponent();

            MainContextMenu.MenuItems.Add(new MenuItem("Use this Application as the master RAG status", new EventHandler(contextMenu_Click)));
        }
        private void contextMenu_Click(object sender, EventArgs e) {
            if (treeView.SelectedNode != null) {
                var selectedNode = treeView.SelectedNode;
                // Only nodes with a parent are handled; it casts the parent's Tag to
                // ApplicationGroup and the node's Tag to Application.
                if (selectedNode.Parent != null) {
                    var parent = (ApplicationGroup)selectedNode.Parent.Tag;
                    var newprimary = (Common.WebServices.Application)selectedNode.Tag;
                    // An id already in the map keeps its first recorded action.
                    if (!affectedApplicationSIds.ContainsKey(newprimary.Id))
                        affectedApplicationSIds.Add(newprimary.Id, TypeActionChange.SetAsPrimary);
                    parent.PrimaryApplicationId = newprimary.Id;
                    // Resets every sibling, including any earlier primary, to the plain "Name -
                    // Version - Manufacturer" caption. This must run before the next line, or it
                    // would overwrite the selected node's masked caption.
                    foreach (TreeNode nod in selectedNode.Parent.Nodes) {
                        var item = nod.Tag as Common.WebServices.Application;
                        nod.Text = item.Name + " - " + item.VersionString + " - " + item.Manufacturer;
                    }
                    selectedNode.Text = string.Format(appprimarymask, newprimary.Name + " - " + newprimary.VersionString + " - " + newprimary.Manufacturer);
                    selectedNode.Parent.Text = string.Format(groupprimarymask, parent.Name, newprimary.Name + " - " + newprimary.VersionString + " - " + newprimary.Manufacturer);
                }
               
            }
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            // components is disposed only on the disposing path.
            if( disposing ) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // CollectionGroupView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CollectionGroupView";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
