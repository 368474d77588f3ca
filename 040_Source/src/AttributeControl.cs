using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls.InnerControls;
using BriveTor.ASM.Properties;

namespace BriveTor.ASM.Applications.Controls
{
    public partial class AttributeControl : UserControl
    {
    }
}
