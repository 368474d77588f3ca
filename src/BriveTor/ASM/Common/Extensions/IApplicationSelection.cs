/*
 * Application picker contract: a hostable UserControl, the selected application ids, and flags for
 * filtering out web apps, short form and skipping app saves.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common.Interfaces;

namespace BriveTor.ASM.Common.Extensions
{
    public interface IApplicationSelection : ISelection, ICheckable
    {
        UserControl Control { get; }
        IEnumerable<int> SelectedApps { get; set; }
        bool FilterOutWebApps { get; set; }
        bool IsShortForm { get; set; }
        bool SuppressAppSave { get; set; }
    }
}
