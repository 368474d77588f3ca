namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Operating system families, named as their identifiers in the database (parsed from them
    /// by RuleModuleHelper); the WindowsNN names are the same families as the client and the
    /// Xen solutions call them.
    /// </summary>
    public enum OSFamily
    {
        /// <summary>
        /// The aliases share these values, so Enum.ToString on such a value may give either name.
        /// </summary>
        MICROSOFTWIN2000,
        WIN2000ADVANCEDSERVER,
        WINXP,
        WINVISTA,
        WIN7,
        WIN8,
        WIN81,
        WINSERVER2003,
        WINSERVER2008,
        WINSERVER2008R2,
        WINSERVER2012,
        WINSERVER2012R2,

        Windows2000 = MICROSOFTWIN2000,
        Windows2000Adv = WIN2000ADVANCEDSERVER,
        WindowsXP = WINXP,
        /// <summary>
        /// Two spellings of the same family; both parse to WINXP.
        /// </summary>
        WindowsXp = WINXP,
        WindowsVista = WINVISTA,
        Windows7 = WIN7,
        Windows8 = WIN8,
        Windows81 = WIN81,
        Windows2003 = WINSERVER2003,
        Windows2008 = WINSERVER2008,
        Windows2008R2 = WINSERVER2008R2,
        Windows2012 = WINSERVER2012,
        Windows2012R2 = WINSERVER2012R2
    }
}
