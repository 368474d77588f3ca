namespace Infragistics.Shared {
    /// <summary>
    /// <p class="body">Provides access to information about the version of the assembly or the associated satellite assembly.</p>
    /// </summary>
     internal sealed class AssemblyVersion {
        /// <summary>
        /// <p class="body">Gets the major and minor version number for this assembly as a text string.</p>
        /// </summary>
        public const string MajorMinor = "11.1"; 
 
        /// <summary>
        /// <p class="body">Gets the build version number for this assembly as a text string.</p>
        /// </summary>
        public const string Build = "20111";
 
        /// <summary>
        /// <p class="body">Gets the revision number for this assembly as a text string.</p>
        /// </summary>
        public const string Revision = "1003";
 
        /// <summary>
        /// <p class="body">Gets the full version string including any custom build and/or revision numbers.</p>
        /// </summary>
        public const string Version = "11.1.20111.1003"; 
 
        /// <summary>
        /// <p class="body">Gets the tool box bitmap folder string.</p>
        /// </summary>
        public const string ToolBoxBitmapFolder = "ToolboxBitmaps.CLR2."; 
 
        /// <summary>
        /// <p class="body">Gets the name of the company.</p>
        /// </summary>
        public const string CompanyName = "Infragistics Inc.";
 
        /// <summary>
        /// <p class="body">Gets ending copyright year of the Infragistics Assemblies as a four digit string.</p>
        /// </summary>
        public const string EndCopyrightYear = "2011";
      
        /// <summary>
        /// <p class="body">Gets the satellite contract version of a satellite assemblies associated with this assembly.</p>
        /// </summary>
        public const string SatelliteContractVersion = "11.1.0.0";

		/// <summary>
		/// <p class="body">The formal configuration string (i.e. Debug, Release, etc) of this assembly.</p>
		/// </summary>
		public const string Configuration = "Release";

        /// <summary>
        /// This class cannot be instantiated.
        /// </summary>
        private AssemblyVersion() {
        }
    }
}
