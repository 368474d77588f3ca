namespace BriveTor.ASM.Common.RuleModules.webapps {
    /// <summary>
    /// Define the varies document mode in IE.
    /// </summary>
    public enum Modes {
        Standard,
        Quirks,
        AlmostStandards
    }
}
