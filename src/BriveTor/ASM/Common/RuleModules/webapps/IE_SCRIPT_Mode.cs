namespace BriveTor.ASM.Common.RuleModules.webapps {
    /// <summary>
    /// Define the varies document mode in IE.
    /// </summary>
    public enum Modes {
        /// <summary>
        /// CreateFileCache stores these as their int values 0, 1 and 2, so their order must not
        /// change.
        /// </summary>
        Standard,
        Quirks,
        AlmostStandards,
        // the names the IE module's rules use: standards mode in IE7 and IE8, and the document mode the page sets itself
        Standards = Standard,
        SevenStandards = Standard,
        IE8 = Standard,
        /// <summary>
        /// DOCUMENT is 3, outside the three modes above; GetIEModes turns any such value into
        /// Quirks.
        /// </summary>
        DOCUMENT = 3
    }
}
