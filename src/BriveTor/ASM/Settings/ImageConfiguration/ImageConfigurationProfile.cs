using System.Collections.Generic;

namespace BriveTor.ASM.Settings.ImageConfiguration
{
    class ImageConfigurationProfile
    {
        private string name;
        private List<ModuleImageConfiguration> _moduleConfigurations = new List<ModuleImageConfiguration>();

        public ImageConfigurationProfile(string name)
        {
            this.name = name;
        }


        /// <summary>
        /// Returns the live list; assigned values are ignored, so changes go through this list or
        /// AddModuleImageConfiguration.
        /// </summary>
        public List<ModuleImageConfiguration> ModuleImageConfigurations
        {
            get { return _moduleConfigurations; }
            set { }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public void AddModuleImageConfiguration(ModuleImageConfiguration moduleConfiuration) {
            _moduleConfigurations.Add(moduleConfiuration);
        }
    }

}
