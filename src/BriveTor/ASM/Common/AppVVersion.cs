using System;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// The App-V versions a rule of the Virtualisation module applies to (VirtualisationModule.AppVVersionAttribute).
    /// The versions are flags; the other names are those the rules give them, a name that does not tell one version
    /// from another standing for every version.
    /// </summary>
    [Flags]
    public enum AppVVersion
    {
        /// <summary>
        /// Zero matches no version, and HasFlag(NotUsed) is true for any value.
        /// </summary>
        NotUsed = 0,
        AppV42 = 1,
        AppV45 = 2,
        AppV46SP1 = 4,
        AppV46SP2 = 8,
        AppV5 = 16,
        /// <summary>
        /// Every version bit at once: 1 | 2 | 4 | 8 | 16 = 31.
        /// </summary>
        All = AppV42 | AppV45 | AppV46SP1 | AppV46SP2 | AppV5,

        MINIMUM_VERSION = AppV42,
        Version41 = AppV42,
        Version42 = AppV42,
        /// <summary>
        /// These names reuse existing values, so ToString on such a value may give any of the names
        /// that share it.
        /// </summary>
        AppVMinor_4_6_Update_4 = AppV46SP1 | AppV46SP2,
        AppVMinor_4_6_Update_23 = AppV46SP1 | AppV46SP2,
        VER_VELOCITY_4_7 = AppV46SP2,
        Sequencer4_7p6 = AppV46SP2,
        Sequencer4_7p7 = AppV46SP2,
        AppV50 = AppV5,
        AppV_5 = AppV5,
        AppV5_X = AppV5,
        V5_Full = AppV5,
        Version5 = AppV5,
        Version5High = AppV5,
        Version7 = All,
        AppV_7 = All,
        V0_7 = All,
        V0_16 = All,
        V0_23 = All,
        AppV23 = All,
        Version23 = All,
        VDSC2010_SP1 = All,
        VDSC2012 = All
    }
}
