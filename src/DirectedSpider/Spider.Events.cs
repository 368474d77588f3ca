using WatiN.Core;

using InternetExplorerClass = SHDocVw.InternetExplorerClass;

namespace DirectedSpider
{
    public partial class Spider
    {
        /// <summary>
        /// Follows the browser window of an IE instance: its status text, navigation errors and completions, new
        /// windows it opens and its closing
        /// </summary>
        private void SetupSpiderEvents(IE ie)
        {
            var browser = ie.InternetExplorer as InternetExplorerClass;
            // A browser that is not an InternetExplorerClass gets no events, so its status,
            // errors, popups and closing are not followed.
            if (browser == null) return;
            browser.DWebBrowserEvents_Event_StatusTextChange += ieInstance_DWebBrowserEvents_Event_StatusTextChange;
            browser.NavigateError += ieInstance_NavigateError;
            browser.NewWindow3 += ieInstance_NewWindow3;
            // The lambdas capture ie so the handlers know which browser fired. As lambdas they
            // cannot be removed with -=.
            browser.NavigateComplete2 += (object pDisp, ref object url) => ieInstance_NavigateComplete(ie);
            browser.OnQuit += () => ieInstance_OnQuit(ie);
        }
    }
}
