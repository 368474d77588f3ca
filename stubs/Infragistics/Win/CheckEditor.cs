// Stand-in for Infragistics.Win (NetAdvantage WinForms), written from LanroNia's callers:
// the check box editor a grid column is given for its true/false cells. It holds where the box
// is drawn; the grid shows such cells as its check box cells.
using System.Drawing;

namespace Infragistics.Win
{
    /// <summary>
    /// Only CheckAlign is kept in this stub. The library's CheckEditor is a full embeddable editor
    /// that draws and edits the check box itself.
    /// </summary>
    public class CheckEditor
    {
        public ContentAlignment CheckAlign { get; set; }
    }
}
