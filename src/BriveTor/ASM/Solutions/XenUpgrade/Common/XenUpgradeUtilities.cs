/*
 * Loads stored solutions and checks their platforms against the loaded images. ReadAllSolutions
 * fetches each solution's settings, deserializes its current and target platforms from XML,
 * attaches each current platform's application selection and then validates every platform. The
 * results are written into the solution and platform objects the retriever returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Extensions;

namespace BriveTor.ASM.Solutions.XenUpgrade.Common
{
    public class XenUpgradeUtilities
    {
        public static string GenerateSafeGuid()
        {
            // Example: a GUID in the usual hyphenated 36-character form comes back with its four
            // hyphens turned into underscores.
            return Guid.NewGuid().ToString().Replace('-', '_');
        }

        public static List<SolutionConfig> ReadAllSolutions(ISolutionDataRetriever solutionDataRetriever, ISolutionTemplate solutionTemplate)
        {
            var solutions = solutionDataRetriever.GetSolutions(solutionTemplate);

            for (int i = 0; i < solutions.Count; i++)
            {
                var solution    = solutions[i];
                var settings    = solutionDataRetriever.GetSolutionSettings(solution.Identifier);
                
                // Both serialized settings keys must be present, since the dictionary indexer is
                // used.
                solution.CurrentPlatforms = Deserialise<List<SolutionPlatform>>(settings[Constants.PlatformSerializedSetting]);
                foreach (var platform in solution.CurrentPlatforms)
                {
                    // Applications must be filled before ValidatePlatform runs, because a
                    // non-target platform needs at least one application to be valid.
                    platform.Applications = solutionDataRetriever.GetSelection(platform.SelectionName);
                    platform.DoesExistInDb = true;
                    ValidatePlatform(solutionDataRetriever, platform); 
                }

                solution.TargetPlatform = Deserialise<SolutionPlatform>(settings[Constants.TargetPlatformSerializedSetting]);
                ValidatePlatform(solutionDataRetriever, solution.TargetPlatform);
            }

            return solutions;
        }

        private static void ValidatePlatform(ISolutionDataRetriever solutionDataRetriever, SolutionPlatform platform)
        {
            // A platform starts valid only if its image is loaded; the && below short-circuits, so
            // once it is invalid no further images are looked up.
            platform.IsValid = solutionDataRetriever.GetLoadedImage(platform.Image.ImageId) != null;

            if (platform.IsTarget)
            {
                // A target also needs a loaded alternate image for each desktop OS it hosts,
                // checked in turn for WinXp, Win7 and Win8.
                bool winXp = platform.DesktopHostedOperatingSystems.Contains(DesktopMigrationOS.WinXp);
                if (winXp)
                {
                    platform.IsValid = platform.IsValid && solutionDataRetriever.GetLoadedImage(platform.AlternateXPImage.ImageId) != null;
                }

                bool win7 = platform.DesktopHostedOperatingSystems.Contains(DesktopMigrationOS.Win7);
                if (win7)
                {
                    platform.IsValid = platform.IsValid && solutionDataRetriever.GetLoadedImage(platform.AlternateWin7Image.ImageId) != null;
                }

                bool win8 = platform.DesktopHostedOperatingSystems.Contains(DesktopMigrationOS.Win8);
                if (win8)
                {
                    platform.IsValid = platform.IsValid && solutionDataRetriever.GetLoadedImage(platform.AlternateWin8Image.ImageId) != null;
                }
            }

            if (!platform.IsTarget)
            {
                platform.IsValid = platform.IsValid && platform.Applications.Any();    
            } 
        }

        public static T Deserialise<T>(string serialised)
        {
            var xmlSerializer = new XmlSerializer(typeof(T));
            // A null string makes StringReader throw ArgumentNullException, and XML that does not
            // match T makes Deserialize throw InvalidOperationException.
            using (TextReader reader = new StringReader(serialised))
            {
                var restoredObject = (T)xmlSerializer.Deserialize(reader);
                return restoredObject;
            }
        }
    }
}
