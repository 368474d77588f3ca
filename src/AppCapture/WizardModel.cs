/*
 * Abstract wizard state that subclasses fill in with the current page, button states, page moves
 * and log text. The base class routes notifications: errors go to subscribers or a message box,
 * page changes go to PageChanged, and property names go to PropertyChanged for binding.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace AppCapture
{
	public abstract class WizardModel: INotifyPropertyChanged
	{
        public abstract IWizardPage CurrentPage { get; }
        public abstract bool EnablePrevious { get; }
        public abstract bool EnableNext { get; }
        public abstract bool EnableFinish { get; }
        public abstract bool EnableCancel { get; }
        /// <summary>
        /// Because these moves are internal abstract, only code in this assembly can override them,
        /// so subclasses must live here too.
        /// </summary>
        abstract internal void MoveNextPage ();
        abstract internal void MovePreviousPage ();
        public abstract string LogText { get; }

        public delegate void ErrorEvent (string error);
        private ErrorEvent OnError;

        public delegate void PageChangedEvent ();
        private PageChangedEvent _pageChangedEvent;

        public WizardModel ()
        {
        }

        #region filth
        public void CallPropertyChanged (string name)
        {
            if(PropertyChanged != null)
                PropertyChanged (this, new System.ComponentModel.PropertyChangedEventArgs (name));
        }

        /// <summary>
        /// Custom accessors store handlers in the private OnError delegate, which ShowError reads
        /// to decide who reports the error.
        /// </summary>
        public event ErrorEvent OnShowError
        {
            add
            {
                OnError += value;
            }
            remove
            {
                OnError -= value;
            }
        }

        public event PageChangedEvent PageChanged
        {
            add
            {
                _pageChangedEvent += value;
            }
            remove
            {
                _pageChangedEvent -= value;
            }
        }

        /// <summary>
        /// With no OnShowError subscriber, the message is shown in a modal message box instead.
        /// </summary>
        protected void ShowError (string message)
        {
            if (OnError != null)
                OnError (message);
            else
                MessageBox.Show (message);
        }

        protected void HandlePageChange ()
        {
            if (_pageChangedEvent != null)
                _pageChangedEvent ();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion
	}
}
