/*
 * Declares ten group names for the interoperability module as constants equal to their
 * identifiers. The class name matches the IE module's, so code importing both namespaces must
 * qualify it.
 */
namespace BriveTor.ASM.Common.RMA.ASM_InteroperabilityModule
{
    public class RuleGroupNames
   {
       public const string CLASSES = "CLASSES";
       public const string KEYPATHS = "KEYPATHS";
       public const string FILES = "FILES";
       public const string INIFILES = "INIFILES";
       public const string MIMETYPES = "MIMETYPES";
       public const string ODBCDATASOURCES = "ODBCDATASOURCES";
       public const string ODBCDRIVERS = "ODBCDRIVERS";
       public const string REGISTRY = "REGISTRY";
       public const string SHORTCUTS = "SHORTCUTS";
       public const string TYPELIBS = "TYPELIBS";
   }
}
