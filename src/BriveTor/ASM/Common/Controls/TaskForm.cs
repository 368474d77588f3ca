using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    /// <summary>
    /// A dialog that runs a function on a worker thread and shows the state of each of its steps (one label a step;
    /// a null label is a step that is not run). It closes with OK when the function returns, with Cancel when the
    /// user cancels (the function sees CancelRequested and throws Cancel); on an error it shows the message.
    /// </summary>
    public class TaskForm : Form
    {
        /// <summary>
        /// Runs on a worker thread, so it must not touch the form's controls itself; it reports
        /// through IFunctionArgs.SetTaskStatus, which passes the change to the UI thread.
        /// </summary>
        public delegate void Function( IFunctionArgs e );
        public delegate void ShowHelp( object sender, EventArgs e );

        /// <summary>
        /// What the running function is handed: its argument, the user's cancel request and its steps' states.
        /// </summary>
        public interface IFunctionArgs
        {
            object Argument { get; }
            object Result { get; set; }
            bool CancelRequested { get; }
            /// <summary>
            /// The index is a position in the constructor's task_labels. An index out of range, or
            /// one whose label was null, is ignored.
            /// </summary>
            void SetTaskStatus( int task, Status status );
        }

        /// <summary>
        /// The state of a step; the callers give the same states several names.
        /// </summary>
        public enum Status
        {
            NotStarted,
            InProgress,
            Completed,
            Failed,
            Cancelled,
            Running = InProgress,
            Busy = InProgress,
            Working = InProgress,
            Started = InProgress,
            Complete = Completed,
            Done = Completed,
            OK = Completed,
            Success = Completed,
            Error = Failed,
            Failure = Failed,
            Aborted = Cancelled
        }

        /// <summary>
        /// Thrown by the running function when it has seen CancelRequested.
        /// </summary>
        public class Cancel : Exception
        {
            public Cancel()
                : base( "Cancelled by the user" )
            {
            }
        }

        private class FunctionArgs : IFunctionArgs
        {
            private TaskForm _form;
            private object _argument;

            public FunctionArgs( TaskForm form, object argument )
            {
                _form = form;
                _argument = argument;
            }

            public object Argument
            {
                get { return _argument; }
            }

            public object Result { get; set; }

            public bool CancelRequested
            {
                // The flag is volatile, so the worker sees a click made on the UI thread without
                // any lock.
                get { return _form._cancel_requested; }
            }

            public void SetTaskStatus( int task, Status status )
            {
                _form.Post( delegate() { _form.ShowTaskStatus( task, status ); } );
            }
        }

        public event ShowHelp OnShowHelp;

        private Function _function;
        private FunctionArgs _args;
        private Label[] _status_labels;
        private Label lblError;
        private Button btnHelp;
        private Button btnCancel;
        /// <summary>
        /// Protected so subclasses can add buttons. The panel flows right to left, so buttons added
        /// later sit further left: Cancel is rightmost, with Help beside it.
        /// </summary>
        protected FlowLayoutPanel pnlButtons;
        private volatile bool _cancel_requested;
        /// <summary>
        /// Read and written only on the UI thread: set in OnShown and cleared in Finished.
        /// </summary>
        private bool _running;

        public TaskForm( string title, string[] task_labels, Function function, object argument )
        {
            _function = function;
            _args = new FunctionArgs( this, argument );

            this.Text = title;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;

            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.AutoSize = true;
            table.Dock = DockStyle.Top;
            table.Padding = new Padding( 8 );
            // Kept the same length as task_labels so step indices match; a null label leaves a
            // null slot and adds no row.
            _status_labels = new Label[ task_labels.Length ];
            for( int i = 0; i < task_labels.Length; i++ )
            {
                if( task_labels[ i ] == null )
                    continue;
                _status_labels[ i ] = new Label();
                _status_labels[ i ].AutoSize = true;
                _status_labels[ i ].Width = 90;
                Label label = new Label();
                label.AutoSize = true;
                label.Text = task_labels[ i ];
                // With two columns, each pair of adds fills one row: the status on the left, the
                // step's label on the right.
                table.Controls.Add( _status_labels[ i ] );
                table.Controls.Add( label );
            }

            lblError = new Label();
            lblError.Dock = DockStyle.Fill;
            lblError.ForeColor = Color.DarkRed;
            lblError.Padding = new Padding( 8 );

            btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.Click += new EventHandler( btnCancel_Click );
            btnHelp = new Button();
            btnHelp.Text = "Help";
            btnHelp.Click += delegate( object sender, EventArgs e ) { OnHelpRequested(); };
            pnlButtons = new FlowLayoutPanel();
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = 36;
            pnlButtons.Controls.Add( btnCancel );
            pnlButtons.Controls.Add( btnHelp );

            // Docking is laid out from the last control added to the first. The buttons take the
            // bottom and the table the top, and lblError, added first, fills what is left.
            this.Controls.Add( lblError );
            this.Controls.Add( table );
            this.Controls.Add( pnlButtons );
            // 96 leaves room for the 36-pixel button panel and the error text. A table 120 high
            // gives a client height of 216.
            this.ClientSize = new Size( 460, table.PreferredSize.Height + 96 );
        }

        protected virtual void OnHelpRequested()
        {
            if( OnShowHelp != null )
                OnShowHelp( this, EventArgs.Empty );
        }

        /// <summary>
        /// Started only once the form is shown, so the window handle exists. Before that, Post
        /// drops every call, including the one that closes the form.
        /// </summary>
        protected override void OnShown( EventArgs e )
        {
            base.OnShown( e );
            _running = true;
            Thread worker = new Thread( Run );
            // A background thread does not keep the process alive if the dialog is gone and the
            // function still runs.
            worker.IsBackground = true;
            worker.Start();
        }

        private void Run()
        {
            Exception error = null;
            try
            {
                _function( _args );
            }
            catch( Exception err )
            {
                error = err;
            }
            // Every outcome, including Cancel and other exceptions, reaches Finished on the UI
            // thread; the worker itself never touches the form.
            Post( delegate() { Finished( error ); } );
        }

        // The worker's calls to the form; the form may have been closed (Skip) while the function still runs.
        private void Post( Action action )
        {
            try
            {
                // The handle can be destroyed between the check and BeginInvoke, which then throws
                // InvalidOperationException. The call is dropped in that case.
                if( IsHandleCreated && !IsDisposed )
                    BeginInvoke( action );
            }
            catch( InvalidOperationException )
            {
            }
        }

        /// <summary>
        /// Setting DialogResult closes a modal form. On an error the form stays open with the
        /// message; Cancel, now labelled Close, closes it, because _running is already false.
        /// </summary>
        private void Finished( Exception error )
        {
            _running = false;
            if( error == null )
                DialogResult = DialogResult.OK;
            else if( error is Cancel || _cancel_requested )
                DialogResult = DialogResult.Cancel;
            else
            {
                string text = error.Message;
                // Each inner exception adds its message on a new line: "Load failed" wrapping
                // "Timeout expired" shows both, one under the other.
                for( Exception inner = error.InnerException; inner != null; inner = inner.InnerException )
                    text += Environment.NewLine + inner.Message;
                lblError.Text = text;
                btnCancel.Text = "Close";
            }
        }

        private void ShowTaskStatus( int task, Status status )
        {
            if( task < 0 || task >= _status_labels.Length || _status_labels[ task ] == null )
                return;
            // NotStarted clears the text. Other states show an enum name, which for a value with
            // several names may not be the one the caller used.
            _status_labels[ task ].Text = status == Status.NotStarted ? "" : status.ToString();
        }

        private void btnCancel_Click( object sender, EventArgs e )
        {
            if( _running )
            {
                // While running, Cancel only raises the flag and is disabled, so there is one
                // request. The form closes when the function returns.
                _cancel_requested = true;
                btnCancel.Enabled = false;
            }
            else
                DialogResult = DialogResult.Cancel;
        }
    }
}
