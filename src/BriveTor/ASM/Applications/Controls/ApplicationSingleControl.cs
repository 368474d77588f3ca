using System;
using System.Windows.Forms;
using Application = BriveTor.ASM.Common.WebServices.Application;

namespace BriveTor.ASM.Applications.Controls
{
    /// <summary>
    /// Shows the name, manufacturer and version of one application and lets the user give it an alias (display name)
    /// </summary>
    public partial class ApplicationSingleControl : UserControl
    {
        private readonly Application _application;

        public ApplicationSingleControl(Application application)
        {
            InitializeComponent();
            _application = application;

            tbName.Text = application.ProductName;
            tbManufacturer.Text = application.Manufacturer;
            tbVersion.Text = application.VersionString;
            // The box starts checked only when a shown name differs from its real one; an
            // application the server keeps no alias for falls back to its shown names and so
            // starts unchecked.
            cbAlias.Checked = !String.Equals(application.ProductName, RealProductName)
                              || !String.Equals(application.Manufacturer, RealManufacturer)
                              || !String.Equals(application.VersionString, RealVersionString);
            // Needed because setting Checked to false from its default raises no CheckedChanged,
            // which would leave the boxes editable.
            SetAliasEnabled();
        }

        #region Properties
        public bool IsAliased
        {
            get { return cbAlias.Checked; }
        }

        /// <summary>
        /// While IsAliased is false these boxes hold the real names, because they are read-only and
        /// unchecking restores them.
        /// </summary>
        public string AliasName
        {
            get { return tbName.Text; }
        }

        public string AliasManufacturer
        {
            get { return tbManufacturer.Text; }
        }

        public string AliasVersion
        {
            get { return tbVersion.Text; }
        }

        /// <summary>
        /// The names the application was imported with (the server leaves them empty where it keeps no alias)
        /// </summary>
        private string RealProductName
        {
            get { return String.IsNullOrEmpty(_application.RealProductName) ? _application.ProductName : _application.RealProductName; }
        }

        private string RealManufacturer
        {
            get { return String.IsNullOrEmpty(_application.RealManufacturer) ? _application.Manufacturer : _application.RealManufacturer; }
        }

        private string RealVersionString
        {
            get { return String.IsNullOrEmpty(_application.RealVersionString) ? _application.VersionString : _application.RealVersionString; }
        }
        #endregion

        #region Control events
        private void SetAliasEnabled()
        {
            tbName.ReadOnly = tbManufacturer.ReadOnly = tbVersion.ReadOnly = !cbAlias.Checked;
        }

        private void cbAlias_CheckedChanged(object sender, EventArgs e)
        {
            if (!cbAlias.Checked)
            {
                //without an alias the application shows its real names again
                tbName.Text = RealProductName;
                // Any alias text typed before unchecking is discarded here.
                tbManufacturer.Text = RealManufacturer;
                tbVersion.Text = RealVersionString;
            }
            SetAliasEnabled();
        }
        #endregion
    }
}
