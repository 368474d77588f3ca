namespace BriveTor.ASM.Common.Machines
{
    /// <summary>
    /// Known names of the various operating systems supported by BriveTor.
    /// </summary>
    /// <remarks>
    /// Used in comparisons rather than hard coding the string values.
    /// </remarks>
    public sealed class OSFamilyNames
    {
        /// <summary>
        /// The official name of the family 'Windows Vista'.
        /// </summary>
        public const string WindowsVista = "Windows Vista";
        /// <summary>
        /// The official name of the family 'Windows XP'.
        /// </summary>
        public const string WindowsXP = "Windows XP";
        /// <summary>
        /// The official name of the family 'Windows 2000 Advanced Server'.
        /// </summary>
        public const string Win2000Server = "Windows 2000 Advanced Server";
        /// <summary>
        /// The official name of the family 'Windows Server NT' - NT 4.
        /// </summary>
        public const string WinNTServer = "Windows Server NT";
        /// <summary>
        /// The official name of the family 'Microsoft Windows 2000'.
        /// </summary>
        public const string Win2000Client = "Microsoft Windows 2000";
        /// <summary>
        /// The official name of the family 'Windows NT Workstation'.
        /// </summary>
        public const string WinNTClient = "Windows NT Workstation";
        /// <summary>
        /// The official name of the family 'Windows Server 2003'.
        /// </summary>
        /// <remarks>
        /// In an attempt to avoid confusion, we don't include the word 'Release 2'.
        /// </remarks>
        public const string Server2003 = "Windows Server 2003";

        /// <summary>
        /// The official name of the family 'Windows Server 2008'.
        /// </summary>
        public const string Server2008 = "Windows Server 2008";
        /// <summary>
        /// The official name of the family 'Windows 7'.
        /// </summary>
        public const string Windows7 = "Windows 7";

        /// <summary>
        /// The official name of the family 'Windows 8/8.1'.
        /// </summary>
        public const string Windows8 = "Windows 8.1";

        /// <summary>
        /// The official name of the family 'Windows Server 2008 R2'.
        /// </summary>
        public const string Server2008R2 = "Windows Server 2008 R2";

        /// <summary>
        /// The official name of the family 'Windows Server 2012 R2'.
        /// </summary>
        public const string Server2012 = "Windows Server 2012 R2";
    }
}
