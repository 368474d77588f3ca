using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;

namespace BriveTor.ASM.Import.Controls.EditorControls
{
    /// <summary>
    /// Direct import grid cell control showing the groups of a file; a click asks for the group assignment
    /// </summary>
    internal class DirectImportGroupCtl : UserControl
    {
        #region public events

        /// <summary>
        /// Raised when the group label is clicked, with this control as sender.
        /// </summary>
        public event EventHandler DirectImportGroupEvent;

        #endregion public events

        #region constructor

        public DirectImportGroupCtl()
        {
            InitializeComponent();
        }

        #endregion constructor

        #region public properties

        public string Group
        {
            get { return lblGroup.Text; }
            set { lblGroup.Text = value; }
        }

        #endregion public properties

        #region events handlers

        private void lblGroup_Click(object sender, EventArgs e)
        {
            // Nothing is raised when there are no subscribers.
            if (DirectImportGroupEvent != null) DirectImportGroupEvent(this, e);
        }

        #endregion events handlers

        #region component designer generated code

        private System.ComponentModel.IContainer components = null;
        private UltraLabel lblGroup;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label fills the whole control and shows a hand cursor, so any click inside it raises
        /// DirectImportGroupEvent.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.lblGroup = new UltraLabel();
            this.SuspendLayout();
            // 
            // lblGroup
            // 
            appearance1.BackColor = Color.White;
            appearance1.Cursor = Cursors.Hand;
            appearance1.TextTrimming = TextTrimming.EllipsisCharacterWithLineLimit;
            appearance1.TextVAlignAsString = "Middle";
            this.lblGroup.Appearance = appearance1;
            this.lblGroup.Dock = DockStyle.Fill;
            this.lblGroup.Margin = new Padding(0);
            this.lblGroup.Name = "lblGroup";
            this.lblGroup.TabIndex = 0;
            this.lblGroup.Click += new EventHandler(this.lblGroup_Click);
            // 
            // DirectImportGroupCtl
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.lblGroup);
            this.Margin = new Padding(0);
            this.Name = "DirectImportGroupCtl";
            this.Size = new Size(94, 20);
            this.ResumeLayout(false);
        }

        #endregion component designer generated code
    }
}
