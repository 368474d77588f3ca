namespace BriveTor.ASM.Common.Modules
{
    /// <summary>
    /// Constant values for module references.
    /// </summary>
    public sealed class ModuleIdentifiers
    {
        /// <summary>
        /// The bitness (32/64 bit) module.
        /// </summary>
        public const string x64 = "x64BitModule";

        /// <summary>
        /// The Windows 7 rules module.
        /// </summary>
        public const string Windows7 = "Win7Module";
        /// <summary>
        /// The Windows 8 rules module.
        /// </summary>
        public const string Windows8 = "Win8Module";
        /// <summary>
        /// The Windows XP rules module.
        /// </summary>
        public const string WindowsXP = "XPRuleModule";
        /// <summary>
        /// The Windows Vista rules module.
        /// </summary>
        public const string WindowsVista = "VistaRuleModule";
        /// <summary>
        /// The Windows Server 2003 rules module.
        /// </summary>
        public const string Server2003 = "Win2003RuleModule";
        /// <summary>
        /// The Windows Server 2008 rules module.
        /// </summary>
        public const string Server2008 = "Win2008RuleModule";

        /// <summary>
        /// The Windows Server 2008 R2 rules module.
        /// </summary>
        public const string Server2008R2 = "Win2008R2Module";
      
        /// <summary>
        /// The Windows Server 2012 rules module.
        /// </summary>
        public const string Server2012 = "Win2012Module";

        /// <summary>
        /// The App-V module.
        /// </summary>
        public const string AppV = "VirtualisationRuleModule";

        /// <summary>
        /// The AppStream module.
        /// </summary>
        public const string XenAppStreamed = "ObrotroAppStreamModule";
        /// <summary>
        /// The XenApp (hosted) module.
        /// </summary>
        public const string XenAppHosted = "XenAppRuleModule";

        /// <summary>
        /// The Internet Explorer module.
        /// </summary>
        public const string InternetExplorer = "IEModule";
        /// <summary>
        /// The Firefox module.
        /// </summary>
        public const string FireFox = "FFModule";
        /// <summary>
        /// The WebKit module.
        /// </summary>
        public const string WebKit = "WebKitModuleModule";


    }
}
