using System;

namespace BriveTor.ASM.Common.ViewModel
{
    /// <summary>
    /// Ties a command to a control of the type it binds (SourceType).
    /// </summary>
    public interface IDelegateCommandBinder
    {
        Type SourceType { get; }

        /// <summary>
        /// Source has to be an instance of SourceType; CommandManager picks the binder by that
        /// test.
        /// </summary>
        void Bind(IDelegateCommand command, object source);
    }
}
