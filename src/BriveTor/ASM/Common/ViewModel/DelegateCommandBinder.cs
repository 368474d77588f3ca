/*
 * Adapts a typed binder to the untyped IDelegateCommandBinder. SourceType reports T, and the
 * object overload casts the source to T before calling the subclass's typed Bind.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace BriveTor.ASM.Common.ViewModel
{
    public abstract class CommandBinder<T>
       : IDelegateCommandBinder where T : IComponent
    {
        protected abstract void Bind(IDelegateCommand command, T source);

        public Type SourceType
        {
            get { return typeof(T); }
        }

        public void Bind(IDelegateCommand command, object source)
        {
            // A source that is not a T throws InvalidCastException before the subclass's Bind
            // runs.
            Bind(command, (T)source);
        }
    }
}
