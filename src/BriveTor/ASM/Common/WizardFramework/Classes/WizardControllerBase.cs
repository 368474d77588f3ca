/*
 * Runs a multi-page wizard. It keeps an ordered list of pages and the index of the shown one,
 * which stays at -1 until a page is shown. Moving forward or back asks the current page for
 * approval and carries a shared data object from the page being left to the page being shown. The
 * host is told of each page change, button layout, error and cancellation. Pages are added through
 * SetSubsequentPages before Initialise shows the first one. Passing Next on the last page starts
 * the data doer on a thread pool thread.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Interfaces;

#endregion

namespace BriveTor.ASM.Common.WizardFramework.Classes {
    /// <summary>
    ///   Base class for a controller shared by all WizardPages
    ///   handles generic switching of the current Page
    /// </summary>
    public class WizardControllerBase {
        /// <summary>
        /// Receives page additions and removals, page-change notices, button layouts, errors,
        /// messages and cancellation.
        /// </summary>
        protected IWizardHostBase _wizardHost;
        protected string _webserverurl;
        /// <summary>
        /// Read from the page being left and assigned to the page being shown, in both directions.
        /// </summary>
        protected object _data;
        protected IDataDoer _dataDoer;

        protected List<WizardPageBase> _pages = new List<WizardPageBase>();
        /// <summary>
        /// A value of -1 means no page is shown yet. SetNextPage moves it to 0, and ClearPages sets
        /// it back to -1.
        /// </summary>
        protected int _currentPageIndex = -1;
        /// <summary>
        /// Visibility given to the selected page after every page is hidden. A value of false
        /// leaves all pages hidden.
        /// </summary>
        protected bool _displayPage = true;
        public static AutoResetEvent exitEvent = new AutoResetEvent(false);

        public WizardControllerBase(IWizardHostBase host, string webserverurl) {
            _wizardHost = host;
            _webserverurl = webserverurl;
        }

        /// <summary>
        /// Throws while the index is -1, which is before Initialise and after ClearPages.
        /// </summary>
        public WizardPageBase GetCurrentPage() {
            if (_pages == null || _currentPageIndex < 0) {
                throw new Exception("No pages exist");
            }
            return _pages[_currentPageIndex];
        }

        /// <summary>
        /// With 3 pages and index 2, the index 3 is not below the count, so this throws.
        /// </summary>
        protected WizardPageBase GetNextPage() {
            if (_pages == null || _currentPageIndex < 0) {
                throw new Exception("No pages exist");
            }
            if (_currentPageIndex + 1 >= _pages.Count) {
                throw new Exception("Page does not exist");
            }
            return _pages[_currentPageIndex + 1];
        }

        protected WizardPageBase GetPreviousPage() {
            if (_pages == null || _currentPageIndex < 0) {
                throw new Exception("No pages exist");
            }
            if (_currentPageIndex - 1 < 0) {
                throw new Exception("Page does not exist");
            }
            return _pages[_currentPageIndex - 1];
        }

        /// <summary>
        /// Throws while the index is -1 even if pages have been added.
        /// </summary>
        protected List<WizardPageBase> GetAllPages() {
            if (_pages == null || _currentPageIndex < 0) {
                throw new Exception("No pages exist");
            }
            return _pages;
        }

        #region Keyboard Handling

        /// <summary>
        ///   First checks whether the form should cancel its process or go to help, or move on a page and then
        ///   let the form handle any other keys
        /// </summary>
        /// <param name = "keys"></param>
        public void HandleKeys(Keys keys) {
            // Escape cancels and F1 shows help; neither key reaches the page. Return acts on the
            // host's current button layout. Reboot layouts ignore it, layouts with Next or Finish
            // advance, and close-only layouts cancel, all through the host's controller. Any other
            // key goes to OnKeyDown.
            switch (keys) {
                case Keys.Escape:
                    OnCancel();
                    return;
                case Keys.F1:
                    OnHelp();
                    break;
                case Keys.Return:
                    switch (_wizardHost.GetButtonStates()) {
                        case ButtonConfiguration.BackCloseRequestRebootNow:
                        case ButtonConfiguration.BackCloseRequestReboot:
                        case ButtonConfiguration.CloseRequestReboot:
                            break;
                        case ButtonConfiguration.NOBackNextCancel:
                        case ButtonConfiguration.BackNextCancel:
                        case ButtonConfiguration.BackFinishCancel:
                            _wizardHost.WizardController.OnNext();
                            return;
                        case ButtonConfiguration.BackClose:
                        case ButtonConfiguration.Close:
                        case ButtonConfiguration.FinishOnly:
                            _wizardHost.WizardController.OnCancel();
                            return;
                    }
                    break;
                default:
                    OnKeyDown(keys);
                    break;
            }
        }

        //example function to override in child
        public virtual void OnKeyDown(Keys keys) {
            // Throws while the index is -1, because no page is current.
            _pages[_currentPageIndex].HandleKeys(keys);
        }

        #endregion

        public void SetSubsequentPages(IEnumerable<WizardPageBase> pages) {
            // p is never incremented, because RemoveAt shifts later pages down into slot p. With 4
            // pages and index 1, slot 2 is removed twice, leaving 2 pages. With index -1, every
            // page is removed.
            for (var p = _currentPageIndex + 1; p >= 0 && p < _pages.Count; //remove any pages beyond the current one
                    ) {
                _wizardHost.RemovePage(_pages[p]);
                _pages.RemoveAt(p);
            }


            _pages.AddRange(pages);

            foreach (var page in pages) {
                // The host reference is set on the page before the host receives it.
                page.Host = _wizardHost;
                _wizardHost.AddPage(page);
            }
        }

        public virtual void Initialise() {
            // When no page is shown yet, the first page gets no Back button. SetNextPage then
            // moves to the next page, which is index 0 on the first call.
            var state = ButtonConfiguration.NOBackNextCancel;
            //first page?
            if (_currentPageIndex > -1) {
                state = ButtonConfiguration.BackNextCancel;
            }

            SetButtonStates(state);

            SetNextPage();
        }

        public virtual void SetButtonStates(ButtonConfiguration buttonconfig) {
            _wizardHost.SetButtonStates(buttonconfig);
        }

        protected void ShowError(String message) {
            if (String.IsNullOrEmpty(message)) {
                return;
            }
            // The text before the first separator becomes the main error, and the remaining parts,
            // joined by newlines, become the details. For example,
            // "A#TECH_DETAILS_SEPARATOR#B#TECH_DETAILS_SEPARATOR#C" shows "A" with the details "B"
            // and "C" on two lines. A message made only of separators splits into nothing and
            // shows nothing. Text without a separator is shown as a plain message.
            string[] splitter = {
                                    "#TECH_DETAILS_SEPARATOR#"
                                };
            if (message.Contains("#TECH_DETAILS_SEPARATOR#")) {
                var errorMessages = message.Split(splitter, StringSplitOptions.RemoveEmptyEntries);
                if (errorMessages.Length > 0) {
                    _wizardHost.ShowError(errorMessages[0], String.Join(Environment.NewLine, errorMessages, 1, errorMessages.Length - 1));
                }
            }
            else {
                _wizardHost.ShowMessage(message);
            }
        }

        public virtual void OnNext() {
            // The page can refuse to advance. In that case, any message from the data doer is
            // shown and the wizard stays put.
            if (!_pages[_currentPageIndex].OnNext()) {
                if (_dataDoer != null && !string.IsNullOrEmpty(_dataDoer.Message)) {
                    ShowError(_dataDoer.Message);
                }

                return;
            }

            // Checked before SetNextPage. On the last page, SetNextPage only saves the page's Data
            // and does not move, and Run then starts the data doer.
            var lastPage = IsLastPage();

            SetNextPage();

            if (lastPage) {
                Run();
            }
        }

        protected void SetNextPage() {
            //need at least 1 page
            if (_pages.Count == 0) {
                return;
            }
            if (_currentPageIndex >= 0) {
                // The leaving page's Data is saved even when there is no next page.
                _data = _pages[_currentPageIndex].Data;
            }

            //set the page to visible
            if (_currentPageIndex + 1 < _pages.Count) {
                // The index is raised before SetPageVisible, so it already points at the new page.
                SetPageVisible(++_currentPageIndex);
                //move any data forward
                _pages[_currentPageIndex].Data = _data;
                _pages[_currentPageIndex].DataDoer = _dataDoer;

                //get the page to set its own buttons 
                try {
                    // By this point the index has moved. An exception from either activation is
                    // shown through the host and is not passed on to the caller.
                    _pages[_currentPageIndex].DefaultActivate();
                    _pages[_currentPageIndex].Activate();
                }
                catch (Exception e) {
                    _wizardHost.ShowError(e.Message, e.InnerException == null ? String.Empty : e.InnerException.Message);
                }
            }
        }

        public virtual void OnBack() {
            // Nothing happens on the first page. A page that refuses to go back keeps the wizard
            // on it and shows a message box.
            if (IsFirstPage()) {
                return;
            }
            if (!_pages[_currentPageIndex].OnPrevious()) {
                //GUI issue, i know!
                MessageBox.Show("Please ensure data is valid");
                return;
            }
            SetPreviousPage();
        }

        protected void SetPreviousPage() {
            //need at least 1 page
            if (_pages.Count == 0) {
                return;
            }

            if (_currentPageIndex >= 0) {
                _data = _pages[_currentPageIndex].Data;
            }

            //set the page to visible
            if (_currentPageIndex - 1 >= 0) {
                SetPageVisible(--_currentPageIndex);
                // Going back assigns Data but not DataDoer, unlike moving forward.
                _pages[_currentPageIndex].Data = _data;

                //get the page to set its own buttons 
                try {
                    _pages[_currentPageIndex].DefaultActivate();
                    _pages[_currentPageIndex].Activate();
                }
                catch (Exception e) {
                    _wizardHost.ShowError(e.Message, e.InnerException == null ? String.Empty : e.InnerException.Message);
                }
            }
        }

        public virtual void OnHelp() {
            _pages[_currentPageIndex].OnHelp();
        }

        public virtual void OnCancel() {
            // The host is told of cancellation only when the current page agrees to cancel.
            if (_pages[_currentPageIndex].OnCancel()) {
                //let host know were done
                _wizardHost.RaiseOnCancelled();
            }
        }

        /// <summary>
        /// Informs the host of a page within the given list, without changing the index or any
        /// page's visibility.
        /// </summary>
        protected void SetCurrentPageAsActive(Int32 pageIndex, List<WizardPageBase> pages) {
            _wizardHost.InformOfPageChange(pages[pageIndex], pages);
        }

        private void SetPageVisible(Int32 pageIndex) {
            // An index outside the list is ignored, and no page is hidden.
            if (_pages.Count == 0 || pageIndex < 0 || pageIndex >= _pages.Count) {
                return;
            }
            foreach (var page in _pages) {
                page.Visible = false;
            }

            // The host is informed after every page is hidden and before the new page's visibility
            // is set.
            _wizardHost.InformOfPageChange(_pages[pageIndex], GetAllPages());

            _pages[pageIndex].Visible = _displayPage;
        }

        public virtual void Run() {
            //need to run the dataDoer
            if (_dataDoer != null) {
                // Returns at once while the data doer runs on a thread pool thread, off the UI
                // thread.
                ThreadPool.QueueUserWorkItem(dummy => {
                                                 _dataDoer.Run();
                                             });
            }
        }

        public virtual void RaiseSidePanelUpdateEvent() {}

        public void ClearPages() {
            // Resets the index to -1, so GetCurrentPage throws until a page is shown again. Pages
            // already given to the host are not removed from it.
            _pages.Clear();
            _pages = new List<WizardPageBase>();
            _currentPageIndex = -1;
        }

        public virtual Boolean IsLastPage() {
            // Also true for an empty list before any page is shown, because -1 equals 0 - 1.
            return _currentPageIndex == _pages.Count - 1;
        }

        public Boolean IsFirstPage() {
            return _currentPageIndex == 0;
        }

        public virtual void HostFormClosing(FormClosingEventArgs formClosingEventArgs) {}
    }
}
