/*
 * A wizard page control that stores a title and description, both set by its constructor and
 * changeable later through properties, and offers an empty, overridable Save.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Controls
{
    public class GenericWizardPage : UserControl, IGenericWizardPage
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The constructor always overwrites both defaults, even with null, so callers never read
        /// these initial strings.
        /// </summary>
        private string _pageTitle = "Default Page Title";
        private string _pageDescription = "Default Page Description";

        public GenericWizardPage(string pageTitle, string description)
        {
            InitializeComponent();
            _pageTitle = pageTitle;
            _pageDescription = description;
        }

        public string Title
        {
            get { return _pageTitle; }
            set { _pageTitle = value; }
        }

        public string Description
        {
            get { return _pageDescription; }
            set { _pageDescription = value; }
        }

        /// <summary>
        /// Empty here; a derived page overrides it to add its own save step.
        /// </summary>
        public virtual void Save()
        {

        }

        /// <summary>
        /// The container made in InitializeComponent is released only on explicit disposal, not
        /// from the finalizer.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
