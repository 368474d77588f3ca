using System.Windows.Forms;

namespace OverriddenListBox
{
    /// <summary>
    /// The list view the algorithm groups view docks beside its rule groups
    /// </summary>
    public class ListViewEx : ListView
    {
    }
}
