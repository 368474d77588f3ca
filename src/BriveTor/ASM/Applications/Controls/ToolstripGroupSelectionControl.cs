/*
 * Wraps a GroupSelectionControl so it can sit on a ToolStrip or StatusStrip and hand its group
 * selection to toolbar code. The constructor fills the group list only at run time and relays the
 * hosted control's multiple-groups event through this item's own event. Both properties read and
 * write straight through to the hosted control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design; // To control the Designer availability
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Applications.Controls
{
    /// <summary>
    /// Adds the ability to host Windows Forms controls within a ToolStrip.
    /// </summary>
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip |
                                       ToolStripItemDesignerAvailability.StatusStrip)]
    public class ToolStripGroupSelectionControl : ToolStripControlHost
    {
        // Create a new instance of the GroupSelectionControl class.
        public ToolStripGroupSelectionControl()
            : base(new GroupSelectionControl(true, false))
        {   
            // LicenseManager reports Designtime inside the forms designer, where loading the
            // groups is skipped.
            if(System.ComponentModel.LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                // Populate the list when the control is loaded.
                (Control as GroupSelectionControl).PopulateAllGroups(false, true);
            }

            (Control as GroupSelectionControl).OnMultipleGroupsSelected +=new GroupSelectionControl.MultipleGroupsSelected((o, e) =>
                {
                    // With no subscribers, the relayed event is dropped.
                    if (OnMultipleGroupsSelected != null)
                        OnMultipleGroupsSelected(o, e);
                });
        }


        public event GroupSelectionControl.MultipleGroupsSelected OnMultipleGroupsSelected;
        /// <summary>
        /// No selection is stored on this item; every get and set goes to the hosted control.
        /// </summary>
        public List<int> SelectedGroupIds
        {
            set { (Control as GroupSelectionControl).SelectedGroupIDs = value; }
            get { return (Control as GroupSelectionControl).SelectedGroupIDs; }
        }

        public String SelectedGroupText
        {
            set { (Control as GroupSelectionControl).SelectedText = value; }
            get { return (Control as GroupSelectionControl).SelectedText; }
        }
    }
}
