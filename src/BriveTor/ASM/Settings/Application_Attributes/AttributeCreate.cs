/*
 * Hosts the create-attribute wizard as a dialog. The constructor builds an
 * AttributeCreateController with this form as its host and hands it to the base as
 * WizardController. When the wizard raises OnFinished, the form closes with DialogResult.OK.
 * Callers pass in the existing identifiers and names that the first page checks against.
 */
using BriveTor.ASM.Common.WizardFramework;

namespace BriveTor.ASM.Settings.Application_Attributes
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Action = System.Action;
    using Size = System.Drawing.Size;

    using Common.WebServices;
    using Common.WizardFramework.Classes;

    public class AttributeCreate : WizardHostWorkFlowForm
    {
        public AttributeCreateController Controller;

        private System.ComponentModel.IContainer components;

        public AttributeCreate()
        {
            InitializeComponent();
            this.Controller = new AttributeCreateController(this);
            this.WizardController = this.Controller;

            OnFinished += new Action(AttributeCreate_OnFinished);
        }

        void AttributeCreate_OnFinished()
        {
            this.DialogResult = DialogResult.OK;
            this.ForceClose = true;
            this.Close();
        }

        /// <summary>
        /// Writes into the controller's current data object, and Initialise replaces that object.
        /// Set both lists after any re-initialisation and before the user leaves the first page,
        /// which reads them.
        /// </summary>
        public List<string> ExistingUniqueIdentifiers
        {
            set { this.Controller.Data.ExistingUniqueIdentifiers = value; }
        }

        public List<string> ExistingAttributeNames
        {
            set { this.Controller.Data.ExistingAttributeNames = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(674, 452);
            this.Name = "AttributeCreate";
            this.Text = "Create new attribute";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
