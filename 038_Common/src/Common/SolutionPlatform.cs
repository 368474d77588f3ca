using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BriveTor.ASM.Common.ViewModel;

namespace BriveTor.ASM.Solutions.XenUpgrade.Common
{
    /// <summary>
    /// A platform of a solution: a current platform (with the applications on it) or the target
    /// platform (Xen version, App-V, 64 bit, desktop hosted model). Saved in the solution's settings
    /// as XML (Serialise); its applications are kept in the selection SelectionName.
    /// </summary>
    [Serializable]
    public class SolutionPlatform : ModelBase
    {
        public SolutionPlatform()
        {
            Applications = new List<int>();
        }

        public string Identifier { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool IsTarget { get; set; }

        public string XenVersion { get; set; }

        public bool AppV { get; set; }

        public bool X64 { get; set; }

        public SolutionPlatformImage Image { get; set; }

        public bool UseDesktopHostedModel { get; set; }

        public DesktopMigrationOS DesktopHostedOperatingSystems { get; set; }

        public SolutionPlatformImage AlternateXPImage { get; set; }

        public SolutionPlatformImage AlternateWin7Image { get; set; }

        public SolutionPlatformImage AlternateWin8Image { get; set; }

        public string SelectionName { get; set; }

        [XmlIgnore]
        public List<int> Applications { get; set; }

        [XmlIgnore]
        public bool IsValid { get; set; }

        [XmlIgnore]
        public bool DoesExistInDb { get; set; }

        public string Serialise()
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(SolutionPlatform));
            using (StringWriter writer = new StringWriter())
            {
                xmlSerializer.Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}
