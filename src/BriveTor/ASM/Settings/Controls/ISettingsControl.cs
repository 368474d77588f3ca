/*
 * Declares loading settings and saving them, where SaveSettings returns a bool.
 */
using BriveTor.ASM.Settings.ImageConfiguration;
using System.Windows.Forms;

namespace BriveTor.ASM.Settings.Controls
{
    public interface ISettingsControl
    {        
        bool SaveSettings();       
        void LoadSettings();        
    }
}
