// Stand-in for IWshRuntimeLibrary (Windows Script Host's object model, wshom.ocx, Windows only).
// Windows Script Host is not on this machine: creating WshShell fails as COM does for a class that
// isn't registered (REGDB_E_CLASSNOTREG).
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Arguments { get; set; }
        string Description { get; set; }
        void Save();
    }

    public class WshShell
    {
        public WshShell()
        {
            throw new COMException("Windows Script Host is not installed on this machine: class not registered", unchecked((int)0x80040154));
        }

        public object CreateShortcut(string PathLink)
        {
            return null;
        }
    }
}
