using System.Windows.Forms;

namespace BriveTor.ASM.Common.ViewModel
{
    /// <summary>
    /// Ties a command to a control (a button): a click runs the command, and the control is
    /// enabled while the command can run.
    /// </summary>
    public class ControlCommandBinder : CommandBinder<Control>
    {
        protected override void Bind(IDelegateCommand command, Control source)
        {
            // Set now, because CanExecuteChanged is not raised before the next idle.
            source.Enabled = command.CanExecute(null);
            command.CanExecuteChanged += (sender, e) => source.Enabled = command.CanExecute(null);
            source.Click += (sender, e) =>
            {
                // Asked again on click, since the state may have changed after the control was
                // last enabled.
                if (command.CanExecute(null))
                {
                    command.Execute(null);
                }
            };
        }
    }
}
