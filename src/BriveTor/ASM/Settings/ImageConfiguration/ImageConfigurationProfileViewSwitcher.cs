using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Settings.ImageConfiguration
{
    /// <summary>
    /// Hosts a list of profile views but shows only the first one, filling the control.
    /// </summary>
    class ImageConfigurationProfileViewSwitcher
    : UserControl
    , ILayoutConfiguration
    {
        private List<ImageConfigurationProfileView> _profileViews;
        private ComboBox viewDropDown = new ComboBox();
        private string _identifier = string.Empty;

        public ImageConfigurationProfileViewSwitcher(List<ImageConfigurationProfileView> profilesViews, string identifier) 
        : base()
        {
            InitializeComponent();
            InitializeLayout();
            _identifier = identifier;
            _profileViews = profilesViews;
            CreateUI();
        }

        public void CreateUI()
        {
            // An empty list shows a message instead of a view.
            if (_profileViews.Count > 0)
            {
                AddControl(_profileViews[0]);
            }
            else
            {
                Label noImageConfiguration = new Label();
                noImageConfiguration.Text = "Could not load image configuration profiles from the database";
                this.Controls.Add(noImageConfiguration);
            }
        }

        public void InitializeLayout()
        {
        }

        public void AddControl(Control control)
        {
            control.Dock = DockStyle.Fill;
            this.Controls.Add(control);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "ImageConfigurationProfileViewSwitcher";
            this.Size = new System.Drawing.Size(311, 264);
            this.ResumeLayout(false);
        }
    }
}
