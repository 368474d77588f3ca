using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls.InnerControls;
using BriveTor.ASM.Properties;

namespace BriveTor.ASM.Applications.Controls
{
    public partial class AttributeControl : UserControl
    {
        /// <summary>
        /// Shows a text value without marking it to be saved (the properties form's source row)
        /// </summary>
        public void SetValue(int? moduleId, string textValue)
        {
            // Forwards to the full overload with only the module and the text filled in; every
            // other argument is null or false.
            SetValue(moduleId, textValue, null, null, null, null, null, false);
        }
    }
}
