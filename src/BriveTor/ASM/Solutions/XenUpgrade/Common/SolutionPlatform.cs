using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BriveTor.ASM.Common.Extensions;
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
        /// <summary>
        /// The settings a platform's rule module holds for its solution (PlatformManager.SavePlatfromParameters).
        /// </summary>
        public static readonly List<string> ObligatorySettingsToSave = new List<string>
        {
            Constants.PlatformSerializedSetting,
            Constants.SolutionIdSetting,
            Constants.SolutionNameSetting,
            Constants.SolutionDescription,
            Constants.SolutionTemplateIdSetting
        };

        /// <summary>
        /// Applications starts empty rather than null, so GetSelectionScope can enumerate any
        /// platform, including one read back from XML.
        /// </summary>
        public SolutionPlatform()
        {
            Applications = new List<int>();
        }

        public string Identifier { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// True for the target platform; GetDefaultTargetPlatform sets it.
        /// </summary>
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

        private string _selectionName;

        /// <summary>
        /// The selection that holds the platform's applications; unless one is named, the platform's solution selection.
        /// </summary>
        public string SelectionName
        {
            // Only a null name falls back, and an empty string set explicitly is kept. With
            // Identifier "abc" the default is the SolutionSelectionSetting constant followed by
            // ".abc".
            get { return _selectionName ?? Constants.SolutionSelectionSetting + "." + Identifier; }
            set { _selectionName = value; }
        }

        /// <summary>
        /// Whether the platform runs XenApp or XenDesktop (an adopted platform names only its OS).
        /// </summary>
        [XmlIgnore]
        public bool Xen
        {
            // Only null or empty counts as no Xen; any other text, even spaces, counts as a
            // version.
            get { return !string.IsNullOrEmpty(XenVersion); }
        }

        /// <summary>
        /// Left out of the XML, so a platform read back has an empty list until it is filled again.
        /// </summary>
        [XmlIgnore]
        public List<int> Applications { get; set; }

        /// <summary>
        /// Not serialised, so a platform read back from XML starts invalid until it is checked
        /// again.
        /// </summary>
        [XmlIgnore]
        public bool IsValid { get; set; }

        /// <summary>
        /// Not serialised; false after deserialisation.
        /// </summary>
        [XmlIgnore]
        public bool DoesExistInDb { get; set; }

        /// <summary>
        /// The target platform a new solution starts with: XenDesktop 7 on Windows Server 2012 64-bit, its image the one
        /// imageIdForProduct finds for that OS (none when it is null).
        /// </summary>
        public static SolutionPlatform GetDefaultTargetPlatform(Func<string, int> imageIdForProduct, ISolutionTemplate solutionTemplate, ISolutionDataRetriever solutionDataRetriever)
        {
            // Each call makes a new identifier, so two default platforms never share a default
            // selection name.
            var platform = new SolutionPlatform
            {
                Identifier = XenUpgradeUtilities.GenerateSafeGuid(),
                Name = Constants.XenDesktop7,
                IsTarget = true,
                XenVersion = Constants.XenDesktop7,
                X64 = true,
                Image = new SolutionPlatformImage { OsFamilyName = Constants.WindowsServer2012x64 }
            };

            // Without a lookup the image id stays 0 and IsValid stays false.
            if (imageIdForProduct != null)
            {
                platform.Image.ImageId = imageIdForProduct(Constants.Windows2012OSProductName);
                // Valid only when that image is loaded; on this path solutionDataRetriever must
                // not be null.
                platform.IsValid = solutionDataRetriever.GetLoadedImage(platform.Image.ImageId) != null;
            }

            return platform;
        }

        public string Serialise()
        {
            // XmlSerializer writes only public read-write members without XmlIgnore, so
            // Applications, IsValid, DoesExistInDb and Xen are left out.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(SolutionPlatform));
            using (StringWriter writer = new StringWriter())
            {
                xmlSerializer.Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}
