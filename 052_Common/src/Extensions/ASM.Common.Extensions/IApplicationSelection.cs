using System.Collections.Generic;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Extensions
{
    public interface IApplicationSelection
    {
        UserControl Control { get; }
        IEnumerable<int> SelectedApps { get; set; }
        bool FilterOutWebApps { get; set; }
        bool IsShortForm { get; set; }
        bool SuppressAppSave { get; set; }
    }
}
