using BriveTor.ASM.Common;

namespace ZenraDex.Interfaces
{
    /// <summary>
    /// Binding to front-end option
    /// </summary>
    interface IOption
    {
        /// <summary>
        /// The front-end option that calls the wizard
        /// </summary>
        CONFIG_WIZARD_OPTION Option { get; }
    }
}
