using System;

namespace BriveTor.ASM.Common.ViewModel
{
    /// <summary>
    /// A command of a view model that a CommandBinder ties to a control.
    /// </summary>
    public interface IDelegateCommand
    {
        /// <summary>
        /// Raised when whether the command can run may have changed
        /// </summary>
        event EventHandler CanExecuteChanged;

        /// <summary>
        /// ControlCommandBinder always passes null as the parameter.
        /// </summary>
        bool CanExecute(object parameter);

        /// <summary>
        /// ControlCommandBinder calls this only after CanExecute returned true.
        /// </summary>
        void Execute(object parameter);

        /// <summary>
        /// Tells the bound controls to ask CanExecute again
        /// </summary>
        void RaiseCanExecuteChanged();
    }
}
