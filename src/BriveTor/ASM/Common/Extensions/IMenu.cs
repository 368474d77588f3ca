/*
 * Menu contract: hosts items in a control, adds side-menu buttons tied to a form type and click
 * handler, and holds report items.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls.SideMenu;

namespace BriveTor.ASM.Common.Extensions
{
    public interface IMenu
    {
        Control MenuHolder { get; set; }
        ChildButton AddMenuItem(string name, System.Type form, System.EventHandler clickHandler, bool isGroup);
        List<ReportItem> ReportItems { get; set; }
    }

    
}
