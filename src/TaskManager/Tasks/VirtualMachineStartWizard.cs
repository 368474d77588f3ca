using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;

namespace TaskManager.Tasks
{
    /// <summary>
    /// The VM system check run before a VM capture: a TaskForm whose steps may be skipped (PermitSkip: the
    /// dialog then closes with Ignore) and whose check box tells whether to skip the check from now on.
    /// </summary>
    public class VirtualMachineStartWizard : TaskForm
    {
        /// <summary>
        /// Hides the inherited member of that name. Handlers attached through a TaskForm reference
        /// go to the base member, not this event.
        /// </summary>
        public new event Action OnShowHelp;
        public event Action<bool> CheckBoxValueChanged;

        private Button btnSkip;
        private CheckBox chkSkipCheck;

        public VirtualMachineStartWizard( string title, string[] task_labels, Function function, object argument )
            : base( title, task_labels, function, argument )
        {
            btnSkip = new Button();
            btnSkip.Text = "Skip";
            // When the form is shown modally, clicking this closes it with DialogResult.Ignore.
            btnSkip.DialogResult = DialogResult.Ignore;
            // Hidden until PermitSkip is set to true.
            btnSkip.Visible = false;
            chkSkipCheck = new CheckBox();
            chkSkipCheck.Text = "Skip the VM system check from now on";
            chkSkipCheck.AutoSize = true;
            chkSkipCheck.CheckedChanged += delegate( object sender, EventArgs e )
            {
                if( CheckBoxValueChanged != null )
                    CheckBoxValueChanged( chkSkipCheck.Checked );
            };
            pnlButtons.Controls.Add( btnSkip );
            pnlButtons.Controls.Add( chkSkipCheck );
        }

        public bool PermitSkip
        {
            get { return btnSkip.Visible; }
            set { btnSkip.Visible = value; }
        }

        protected override void OnHelpRequested()
        {
            // The base handling runs before OnShowHelp subscribers.
            base.OnHelpRequested();
            if( OnShowHelp != null )
                OnShowHelp();
        }
    }
}
