using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Client;
using BriveTor.ASM;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Security;
using BriveTor.ASM.Common.WMIWrapper;

namespace BriveTor.ASM.Settings.ImageConfiguration
{
    public interface ILayoutConfiguration
    {
        /// <summary>
        /// Initializes the layout, should be called before adding any controls or building UI
        /// </summary>
        void InitializeLayout();

        /// <summary>
        /// Add a control to the UI
        /// </summary>
        /// <param name="control">the control to be added</param>
        void AddControl(Control control);

        /// <summary>
        /// Create the layout
        /// </summary>
        void CreateUI();
    }
}

////////////////////////////////////////////////////
// END OF FILE
////////////////////////////////////////////////////
