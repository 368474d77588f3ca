/*
 * Passes a caller-supplied token to the platform service for license data and for a module's image
 * configuration.
 */
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Common.WebFacades
{
    public class PlatformFacade : BaseFacade
    {
        public static Platform GetLicenseInfo(string token)
        {
            return WebServiceFactory.ASMPlatform.ReadLicenseInfo(token);
        }

        public static ModuleImageConfiguration GetImageDependenciesforProfileModuleByName(string token, string moduleId, string profileName)
        {
            // The service takes profileName before moduleId, the reverse of this method's
            // parameters, and both trailing flags are fixed to false.
            return WebServiceFactory.ASMPlatform.GetImageConfigurationForModule(token, profileName, moduleId, false, false);
        }
    }
}
