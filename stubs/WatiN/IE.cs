// Stand-in for WatiN.Core (web application testing in .NET, which drives Internet Explorer through
// COM, Windows only). Internet Explorer is not on this machine: opening an IE fails as COM does for
// a class that isn't registered, so no browser, document, form or dialog is ever handed out.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WatiN.Core.Interfaces;
using WatiN.Core.Native;

namespace WatiN.Core
{
    public static class Settings
    {
        public static int SleepTime { get; set; }
        public static int WaitForCompleteTimeOut { get; set; }
        public static bool AutoMoveMousePointerToTopLeft { get; set; }
        public static bool AutoCloseDialogs { get; set; }
    }

    public class Style
    {
        public string Display { get; protected set; }
    }

    public class Element
    {
        public string Id { get; protected set; }
        public string TagName { get; protected set; }
        public string OuterHtml { get; protected set; }
        public Style Style { get; protected set; }

        public string GetAttributeValue(string attributeName)
        {
            return null;
        }

        public void Highlight(bool doHighlight)
        {
        }
    }

    public class Link : Element
    {
        public string Url { get; protected set; }
    }

    public class TextField : Element
    {
    }

    public class Form : Element
    {
        public List<TextField> TextFields { get; } = new List<TextField>();
    }

    public class Document
    {
        public string Url { get; protected set; }
        public Uri Uri { get; protected set; }
        public string Title { get; protected set; }
        public List<Form> Forms { get; } = new List<Form>();
        public List<Link> Links { get; } = new List<Link>();
    }

    public class DomContainer : Document
    {
        public INativeDocument NativeDocument { get; protected set; }

        public void WaitForComplete()
        {
        }
    }

    public class DialogWatcher
    {
        public bool CloseUnhandledDialogs { get; set; }
    }

    public class Browser : DomContainer
    {
        public INativeBrowser NativeBrowser { get; protected set; }
        public IntPtr hWnd { get; protected set; }
        public DialogWatcher DialogWatcher { get; } = new DialogWatcher();

        public void AddDialogHandler(IDialogHandler handler)
        {
        }

        public void GoTo(string url)
        {
        }

        public void CaptureWebPageToFile(string filename)
        {
        }

        public void Close()
        {
        }

        public void ForceClose()
        {
        }
    }

    public class IE : Browser, IDisposable
    {
        public IE()
        {
            throw new COMException("Internet Explorer is not installed on this machine: class not registered", unchecked((int)0x80040154));
        }

        public IE(object iwebBrowser2) : this()
        {
        }

        public object InternetExplorer { get; private set; }

        public void Dispose()
        {
        }
    }
}

namespace WatiN.Core.Interfaces
{
    public interface INativeDocument
    {
        string Url { get; }
        string Title { get; }
        IList<INativeDocument> Frames { get; }
    }

    public interface IDialogHandler
    {
    }
}

namespace WatiN.Core.Native
{
    public interface INativeBrowser
    {
        INativeDocument NativeDocument { get; }
        void NavigateTo(Uri url);
    }
}

namespace WatiN.Core.Native.InternetExplorer
{
    public interface IEDocument : INativeDocument
    {
        object HtmlDocument { get; }
    }
}

namespace WatiN.Core.Exceptions
{
    public class TimeoutException : Exception
    {
    }
}

namespace WatiN.Core.DialogHandlers
{
    public enum FileDownloadOptionEnum
    {
        Cancel
    }

    public class FileDownloadHandler : IDialogHandler
    {
        public FileDownloadHandler(FileDownloadOptionEnum option)
        {
        }
    }

    public class PrintDialogHandler : IDialogHandler
    {
        public enum ButtonsEnum
        {
            Cancel
        }

        public PrintDialogHandler(ButtonsEnum buttonToPush)
        {
        }
    }

    public class ProxyAuthDialogHandler : IDialogHandler
    {
    }

    public class PromptDialogHandler : IDialogHandler
    {
        public PromptDialogHandler(bool cancel)
        {
        }
    }

    public class CertificateWarningHandler : IDialogHandler
    {
        public enum ButtonsEnum
        {
            No
        }

        public CertificateWarningHandler(ButtonsEnum buttonToPush)
        {
        }
    }
}
