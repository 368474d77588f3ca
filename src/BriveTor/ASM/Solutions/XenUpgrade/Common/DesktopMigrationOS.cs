using System;

namespace BriveTor.ASM.Solutions.XenUpgrade.Common
{
    /// <summary>
    /// The desktop operating systems a target platform hosts (desktop hosted model), combined bit by bit.
    /// </summary>
    [Flags]
    public enum DesktopMigrationOS
    {
        /// <summary>
        /// Values are distinct powers of two so they can be combined; for example WinXp | Win8 is
        /// 5.
        /// </summary>
        WinXp = 1,
        /// <summary>
        /// A second spelling with the same value 1, not a separate flag.
        /// </summary>
        WinXP = WinXp,
        Win7 = 2,
        Win8 = 4
    }
}
