using System.Reflection;

/// <summary>
/// AssemblyName and AssemblyProduct are built from AssemblyPrefix, so changing the prefix renames
/// both. BaseResourceName and AssemblyDescriptionBase are written out in full and do not follow it.
/// </summary>
internal class AssemblyRef
{
    /// <summary>
    /// Gets the base name of the resource container for use with the Global Resource Manager.
    /// </summary>
	public const string BaseResourceName = "Infragistics.Documents.Core.strings";
	
	/// <summary>
    /// This constant stores the assembly prefix, e.g "Infragistics".
	/// </summary>
    internal const string AssemblyPrefix = "Infragistics";

	/// <summary>
	/// This constant stores the assembly name.
	/// </summary>
    internal const string AssemblyName = AssemblyPrefix + ".Documents.Core.v11.1";

    /// <summary>
    /// This constant stores the product name.
    /// </summary>
    internal const string AssemblyProduct = AssemblyPrefix + ".Documents.Core";

    /// <summary>
    /// This constant stores the name of the class library.
    /// </summary>
    internal const string AssemblyDescriptionBase = "Infragistics Document Core class library";
    
    /// <summary>
    /// Gets the formal configuration string (i.e. Debug, Release, etc).
    /// </summary>
    internal const string Configuration = "Release";    

	/// <summary>
	/// This constant stores the product title suffix, which is appended to the localized versioned product description.
	/// </summary>
	internal const string ProductTitleSuffix = "";
}
