// Stand-in for SHDocVw (Internet Explorer's browser objects, a COM library, Windows only). Internet
// Explorer is not on this machine: creating InternetExplorerClass fails as COM does for a class that
// isn't registered, and the shell has no browser windows open.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace SHDocVw
{
    public interface InternetExplorer
    {
        bool Busy { get; }
        string FullName { get; }
        string LocationURL { get; }
        object Document { get; }
        void Quit();
    }

    public delegate void OnQuitEventHandler();
    public delegate void StatusTextChangeEventHandler(string text);
    public delegate void NavigateErrorEventHandler(object browser, ref object url, ref object frame, ref object statusCode, ref bool cancel);
    public delegate void NewWindow3EventHandler(ref object browser, ref bool cancel, uint flags, string urlContext, string url);
    public delegate void NavigateComplete2EventHandler(object browser, ref object url);

    public class InternetExplorerClass : InternetExplorer
    {
        public event OnQuitEventHandler OnQuit;
        public event StatusTextChangeEventHandler DWebBrowserEvents_Event_StatusTextChange;
        public event NavigateErrorEventHandler NavigateError;
        public event NewWindow3EventHandler NewWindow3;
        public event NavigateComplete2EventHandler NavigateComplete2;

        public InternetExplorerClass()
        {
            throw new COMException("Internet Explorer is not installed on this machine: class not registered", unchecked((int)0x80040154));
        }

        public bool Busy { get; private set; }
        public string FullName { get; private set; }
        public string LocationURL { get; private set; }
        public object Document { get; private set; }

        public void Quit()
        {
        }
    }

    public class ShellWindowsClass : IEnumerable
    {
        public IEnumerator GetEnumerator()
        {
            return new List<InternetExplorer>().GetEnumerator();
        }
    }
}
