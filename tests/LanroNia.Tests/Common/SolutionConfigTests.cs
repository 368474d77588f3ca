using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using Xunit;

namespace LanroNia.Tests.Common
{
    // A XenUpgrade solution keeps its platforms as XML in its settings and their applications in selections;
    // ReadAllSolutions puts them back together and marks which platforms can be analysed.
    public class SolutionConfigTests
    {
        /// <summary>
        /// Retriever serves one solution, S1, from dictionaries the test fills: settings by setting
        /// name, selections by selection name, and the set of image ids counted as loaded.
        /// </summary>
        class Retriever : ISolutionDataRetriever
        {
            public Dictionary<string, string> Settings = new Dictionary<string, string>();
            public Dictionary<string, List<int>> Selections = new Dictionary<string, List<int>>();
            public HashSet<int> LoadedImages = new HashSet<int>();

            public List<SolutionConfig> GetSolutions(ISolutionTemplate template)
            {
                return new List<SolutionConfig> { new SolutionConfig { Identifier = "S1", Name = "Upgrade" } };
            }

            public Dictionary<string, string> GetSolutionSettings(string solutionIdentifier) { return Settings; }

            /// <summary>
            /// The dictionary indexer throws KeyNotFoundException for an unknown name, so every
            /// platform with a selection name needs an entry, even an empty one.
            /// </summary>
            public List<int> GetSelection(string selectionName) { return Selections[selectionName]; }

            /// <summary>
            /// A null answer is what marks an image as not loaded.
            /// </summary>
            public string GetLoadedImage(int imageId) { return LoadedImages.Contains(imageId) ? "image " + imageId : null; }
        }

        static string Xml<T>(T value)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        static SolutionPlatform Platform(string name, int image, string selection)
        {
            return new SolutionPlatform { Name = name, SelectionName = selection, Image = new SolutionPlatformImage { ImageId = image, OsFamilyName = "Windows 7" } };
        }

        [Fact]
        public void SolutionsAreReadBackFromTheirSettings()
        {
            Retriever data = new Retriever();
            // Desktops uses image 1, which is loaded, and Servers uses image 2, which is not; this
            // is what makes one valid and the other not.
            data.Settings[Constants.PlatformSerializedSetting] = Xml(new List<SolutionPlatform> { Platform("Desktops", 1, "sel1"), Platform("Servers", 2, "sel2") });
            SolutionPlatform target = Platform("Target", 1, null);
            target.IsTarget = true;
            target.X64 = true;
            // The target is kept apart from the platforms, in its own setting, in the form
            // Serialise gives.
            data.Settings[Constants.TargetPlatformSerializedSetting] = target.Serialise();
            data.Selections["sel1"] = new List<int> { 10, 11 };
            // Servers has no applications, but its selection must still exist for GetSelection.
            data.Selections["sel2"] = new List<int>();
            data.LoadedImages.Add(1);

            SolutionConfig solution = XenUpgradeUtilities.ReadAllSolutions(data, null)[0];

            Assert.Equal(new[] { "Desktops", "Servers" }, solution.CurrentPlatforms.ConvertAll(p => p.Name));
            Assert.Equal(new List<int> { 10, 11 }, solution.CurrentPlatforms[0].Applications);
            Assert.True(solution.CurrentPlatforms[0].DoesExistInDb);
            Assert.True(solution.CurrentPlatforms[0].IsValid);
            Assert.False(solution.CurrentPlatforms[1].IsValid);
            Assert.True(solution.TargetPlatform.X64);
            Assert.True(solution.TargetPlatform.IsValid);
            // Servers adds nothing here, so the scope equals the Desktops applications: 10 and 11.
            Assert.Equal(new List<int> { 10, 11 }, solution.GetSelectionScope());
            // One platform, Servers, has no loaded image, and the solution as a whole is not
            // valid.
            Assert.False(solution.IsValid);
        }

        [Fact]
        public void DesktopHostedTargetNeedsEachHostedImageLoaded()
        {
            Retriever data = new Retriever();
            data.Settings[Constants.PlatformSerializedSetting] = Xml(new List<SolutionPlatform>());
            SolutionPlatform target = Platform("Target", 1, null);
            target.IsTarget = true;
            target.DesktopHostedOperatingSystems = DesktopMigrationOS.WinXp | DesktopMigrationOS.Win7;
            target.AlternateXPImage = new SolutionPlatformImage { ImageId = 2 };
            target.AlternateWin7Image = new SolutionPlatformImage { ImageId = 3 };
            data.Settings[Constants.TargetPlatformSerializedSetting] = target.Serialise();
            // Images 1 and 2 are loaded but 3, the alternate Win7 image, is not; with both hosted
            // systems chosen, each alternate image must be loaded.
            data.LoadedImages.UnionWith(new[] { 1, 2 });

            Assert.False(XenUpgradeUtilities.ReadAllSolutions(data, null)[0].TargetPlatform.IsValid);

            data.LoadedImages.Add(3);
            Assert.True(XenUpgradeUtilities.ReadAllSolutions(data, null)[0].TargetPlatform.IsValid);
        }
    }
}
