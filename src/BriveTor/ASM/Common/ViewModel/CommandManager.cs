using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.ViewModel
{
    /// <summary>
    /// Binds commands to controls through the binder of the control's type, and asks the bound
    /// commands again whether they can run each time the application goes idle (after the user's
    /// input has been handled), so the controls follow the state the commands look at.
    /// </summary>
    public class CommandManager
    {
        private readonly List<IDelegateCommandBinder> _binders = new List<IDelegateCommandBinder> { new ControlCommandBinder() };

        public void Bind(IDelegateCommand command, IComponent source)
        {
            // The first binder whose SourceType the source is an instance of wins, so a binder for
            // a more specific control type has to come before ControlCommandBinder in this list.
            IDelegateCommandBinder binder = _binders.FirstOrDefault(b => b.SourceType.IsInstanceOfType(source));
            if (binder == null)
            {
                throw new ArgumentException("No command binder for " + source.GetType().Name);
            }
            binder.Bind(command, source);

            // Asked on every idle; the handler is taken off when the source is disposed, so the
            // static Idle event stops holding the command and control.
            EventHandler requery = (sender, e) => command.RaiseCanExecuteChanged();
            Application.Idle += requery;
            source.Disposed += (sender, e) => Application.Idle -= requery;
        }
    }
}
