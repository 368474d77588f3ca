using System;
using System.Configuration;
using System.IO;
using System.Web.Configuration;
using System.Web.Hosting;

namespace BriveTor.ASM.Common.WebConfig
{
    /// <summary>
    /// Opens the web.config of the LanroNia web site, to read and save its settings.
    /// </summary>
    public static class WebConfig
    {
        public const string WebConfigFileName = "web.config";

        /// <summary>
        /// The configuration of the running web site (or, outside a web site, of the running program).
        /// </summary>
        public static Configuration LoadWebConfiguration()
        {
            // IsHosted is true only inside an ASP.NET application, where "~" opens the site's root
            // web.config.
            if (HostingEnvironment.IsHosted)
            {
                return WebConfigurationManager.OpenWebConfiguration("~");
            }
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        }

        /// <summary>
        /// The web.config in the web site's folder.
        /// </summary>
        public static Configuration LoadWebConfiguration(string website_dir)
        {
            // Mapping the file by path lets a site's web.config be opened as an exe configuration
            // from outside that site.
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = Path.Combine(website_dir, WebConfigFileName);
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }
    }
}
