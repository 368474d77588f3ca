/*
 * A module panel that shows a module's name and description above a link to the module purchase
 * web site from application settings. The two-argument constructor builds the layout, adds the
 * purchase link, then fills in the title and description. The parameterless constructor only
 * builds the layout.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Properties;

namespace BriveTor.ASM.Modules.Controls
{
    using Settings = BriveTor.ASM.Properties.Settings;

    internal class PurchaseModuleControl : BaseModuleControl
    {
        #region Constructor

        public PurchaseModuleControl()
        {
            InitializeComponent();
        }

        public PurchaseModuleControl(string name, string description)
        {
            InitializeComponent();
            InitPurchaseLink();
            this.briveTorTitleLabel1.Text = name;
            this.ModuleDescription = description;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Stores the purchase site address from Settings as the LinkData of a new link added to
        /// lnkPurchaseInfo.
        /// </summary>
        private void InitPurchaseLink()
        {
                       
            LinkLabel.Link link = new LinkLabel.Link();
            link.LinkData = Settings.Default.ModulePurchaseWebSite;
            this.lnkPurchaseInfo.Links.Add(link);
        }

        #endregion

        #region Eventhandler

        /// <summary>
        /// Passes the first link's LinkData, cast to string, to Process.Start.
        /// </summary>
        private void lnkPurchaseInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start((string)this.lnkPurchaseInfo.Links[0].LinkData);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PurchaseModuleControl));
            this.tblModule = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.briveTorTitleLabel1 = new BriveTor.ASM.Common.Controls.BriveTorTitleLabel();
            this.lnkPurchaseInfo = new System.Windows.Forms.LinkLabel();
            this.tblModule.SuspendLayout();
            this.SuspendLayout();
            // 
            // rtxtDescription
            // 
            this.rtxtDescription.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.rtxtDescription, "rtxtDescription");
            // 
            // tblModule
            // 
            resources.ApplyResources(this.tblModule, "tblModule");
            this.tblModule.Controls.Add(this.rtxtDescription, 1, 1);
            this.tblModule.Controls.Add(this.panel1, 0, 1);
            this.tblModule.Controls.Add(this.briveTorTitleLabel1, 0, 0);
            this.tblModule.Controls.Add(this.lnkPurchaseInfo, 0, 2);
            this.tblModule.Name = "tblModule";
            this.tblModule.Controls.SetChildIndex(this.lnkPurchaseInfo, 0);
            this.tblModule.Controls.SetChildIndex(this.briveTorTitleLabel1, 0);
            this.tblModule.Controls.SetChildIndex(this.panel1, 0);
            this.tblModule.Controls.SetChildIndex(this.rtxtDescription, 0);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = Images.text;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // briveTorTitleLabel1
            // 
            this.tblModule.SetColumnSpan(this.briveTorTitleLabel1, 2);
            resources.ApplyResources(this.briveTorTitleLabel1, "briveTorTitleLabel1");
            this.briveTorTitleLabel1.Name = "briveTorTitleLabel1";
            // 
            // lnkPurchaseInfo
            // 
            resources.ApplyResources(this.lnkPurchaseInfo, "lnkPurchaseInfo");
            this.tblModule.SetColumnSpan(this.lnkPurchaseInfo, 2);
            this.lnkPurchaseInfo.Name = "lnkPurchaseInfo";
            this.lnkPurchaseInfo.TabStop = true;
            this.lnkPurchaseInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPurchaseInfo_LinkClicked);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tblModule);
            this.ModuleDescription = "Description";
            this.Name = "PurchaseModuleControl";
            this.tblModule.ResumeLayout(false);
            this.tblModule.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tblModule;
        private System.Windows.Forms.LinkLabel lnkPurchaseInfo;
        private BriveTorTitleLabel briveTorTitleLabel1;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Disposes the designer component container, when one exists, before disposing the base
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
