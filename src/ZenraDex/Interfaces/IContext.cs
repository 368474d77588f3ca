using BriveTor.ASM.Common;

namespace ZenraDex.Interfaces
{
    /// <summary>
    /// Binding to context
    /// </summary>
    interface IContext
    {
        /// <summary>
        /// The context the wizard is operating in
        /// </summary>
        CONFIG_WIZARD_OPTION Context { get; }
    }
}
