/*
 * Steps through a list of WizardPage<T> that all share one T data object, created in the
 * constructor and passed to every page callback. currentPageIndex selects the active page. Moving
 * sends the old page to the back and brings the new one to the front. Auto-step pages are passed
 * over by recursing in the same direction. Pages can veto a move through CancelNext or
 * CancelPrevious, and the controller clears the flag afterwards. Page button events are relayed
 * unchanged to the host's events. SetCurrent must be called once to show the first page.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.Linq;

namespace BriveTor.ASM.EmbeddedWizard
{
    public class WizardController<T> where T: new()
    {
        /// <summary>
        /// Starts at 0, so the first page added is current.
        /// </summary>
        private int currentPageIndex;
        private readonly List<WizardPage<T>> pages;
        private T wizardData;

        public event EventHandler Back;
        public event EventHandler PageActivated;
        public event EventHandler<WizardButtonEventArgs> ShowButton;
        public event EventHandler<WizardButtonEventArgs> EnableButton;
        public event EventHandler<WizardButtonEventArgs> SetButtonText;

        public WizardController()
        {
            pages = new List<WizardPage<T>>();
            wizardData = new T();
        }

        public bool IsFirstStep
        {
            get { return currentPageIndex == 0; }
        }

        public bool IsLastStep
        {
            // With no pages, Count - 1 is -1, so this is false while IsFirstStep is true.
            get { return pages.Count - 1 == currentPageIndex; }
        }

        public WizardPage<T> CurrentPage
        {
            get
            {
                if (pages.Count == 0)
                    return null;

                return pages[currentPageIndex];
            }
        }

        public T Data
        {
            get { return wizardData; }
        }

        public void AddPage(WizardPage<T> page)
        {
            // Adding the same page again is ignored, so its handlers are never subscribed twice.
            if (!pages.Contains(page))
            {
                pages.Add(page);
                SubscribeToPageEvents(page);
            }
        }

        public void SetCurrent(bool raiseShown=true)
        {
            if (pages.Count == 0)
                return;  // no pages

            // An auto-step page is not brought to front, does not raise PageActivated and gets no
            // OnShown.
            if (!CurrentPage.IsAutoStep)
            {
                CurrentPage.BringToFront();
                OnPageActivated();
                if (raiseShown)
                    CurrentPage.OnShown(wizardData);
            }
        }

        public void GoPrevious()
        {
            // The page is called first so it can set CancelPrevious. Clearing the flag afterwards
            // keeps it from blocking the next attempt. With no pages, CurrentPage is null and this
            // throws.
            CurrentPage.OnPrevious(wizardData);
            if (CurrentPage.CancelPrevious)
                CurrentPage.CancelPrevious = false;
            else
            {
                if (currentPageIndex > 0)
                {
                    CurrentPage.SendToBack();
                    currentPageIndex -= 1;
                    // Moving back does not call OnShown, unlike GoNext.
                    SetCurrent(false);

                    // Example with pages [A, B(auto), C] at C: the index moves to B, SetCurrent
                    // does nothing, the recursion calls B.OnPrevious, then A is shown. An
                    // auto-step first page ends the recursion at index 0.
                    if (CurrentPage.IsAutoStep)
                        GoPrevious();
                }
            }
        }

        public void GoNext()
        {
            CurrentPage.OnNext(wizardData);
            if (CurrentPage.CancelNext)
                CurrentPage.CancelNext = false;
            else
            {
                if (currentPageIndex < pages.Count - 1)
                {
                    CurrentPage.SendToBack();
                    currentPageIndex += 1;
                    SetCurrent();

                    // If the last page is auto-step, the recursion calls its OnNext and stops
                    // there with it current but not brought to front.
                    if (CurrentPage.IsAutoStep)
                        GoNext();
                }
            }
        }

        public void Finish()
        {
            // Only tells the current page. Closing the wizard is left to the host.
            CurrentPage.OnFinish(wizardData);
        }

        private void SubscribeToPageEvents(WizardPage<T> page)
        {
            page.RequestNext += OnPageRequestNext;
            page.RequestBack += OnPageRequestBack;
            page.EnableButton += OnPageEnableButton;
            page.ShowButton +=OnPageShowButton;
            page.SetButtonText += OnPageSetButtonText;
            // Each page's OnLoad receives the shared data when the page control loads.
            page.Load += (s, e) => page.OnLoad(wizardData);

            var actions = page.GetExtraButtonActions();
            if (actions != null)
            {
                foreach (var kvp in actions)
                {
                    var button = kvp.Key;
                    var action = kvp.Value;
                    // Each extra button's action runs with the shared data on Click.
                    button.Click += (o, s) => action(wizardData);
                }
            }
        }

        // All the event handling

        private void OnPageRequestNext(object sender, EventArgs e)
        {
            // A page's next request moves at once, while a back request only raises Back and
            // leaves navigation to the host.
            GoNext();
        }

        void OnPageRequestBack(object sender, EventArgs e)
        {
            if (Back!=null)
                Back(sender, e);
        }

        // Delegate button events straight to interested hosts
        private void OnPageShowButton(object sender, WizardButtonEventArgs e)
        {
            // The page stays the sender, so the host can tell which page asked.
            if (ShowButton!=null)
                ShowButton(sender, e);
        }

        private void OnPageEnableButton(object sender, WizardButtonEventArgs e)
        {
            if (EnableButton != null)
                EnableButton(sender, e);
        }

        private void OnPageSetButtonText(object sender, WizardButtonEventArgs e)
        {
            if (SetButtonText != null)
                SetButtonText(sender, e);
        }

       
         private void OnPageActivated()
        {
            // Unlike the relayed events, the sender here is the controller.
            if (PageActivated != null)
                PageActivated(this, EventArgs.Empty);
        }
    }
}
