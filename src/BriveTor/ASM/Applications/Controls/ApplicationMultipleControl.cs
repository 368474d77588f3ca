using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using Application = BriveTor.ASM.Common.WebServices.Application;

namespace BriveTor.ASM.Applications.Controls
{
    /// <summary>
    /// Lists the applications whose properties are edited together
    /// </summary>
    public partial class ApplicationMultipleControl : UserControl
    {
        public ApplicationMultipleControl(List<Application> applications)
        {
            InitializeComponent();

            // Shows one line per application: manufacturer, product name and version.
            tbNames.Lines = applications
                .Select(o => String.Format("{0} {1} {2}", o.Manufacturer, o.ProductName, o.VersionString))
                .ToArray();
            lTitle.Text = String.Format(Properties.Resources.Multiple_applications_selected, applications.Count);

            //the groups tab starts unchecked for several applications, so it only shows their groups truly when none is in a group yet
            ShowGroups = applications.All(o => ApplicationFacade.GetApplicationGroups(o.Id, ApplicationGroupType.Group).Count == 0);
        }

        /// <summary>
        /// Set once in the constructor. Each application costs a GetApplicationGroups call, and All
        /// stops at the first application that has a group.
        /// </summary>
        public bool ShowGroups { get; private set; }
    }
}
