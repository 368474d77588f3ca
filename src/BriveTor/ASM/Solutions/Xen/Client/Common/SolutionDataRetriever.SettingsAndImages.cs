/*
 * Reads a solution's settings into a name-to-value map and looks up the name of a loaded OS image
 * by its id, using the facades.
 */
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Common.Facades.Facades;


namespace BriveTor.ASM.Solutions.Xen.Client.Common
{
    public partial class SolutionDataRetriever:ISolutionDataRetriever
    {
        #region ISolutionDataRetriever Members

        public Dictionary<string, string> GetSolutionSettings(string solutionIdentifier)
        {
            // ToDictionary throws if two settings share a name.
            return (SolutionFacade.GetSettings(solutionIdentifier).ToDictionary(s => s.Name, s => s.Value));

        }

        #endregion



        public string GetLoadedImage(int imageId)
        {
            // SingleOrDefault throws if two loaded images share the id and gives null when none
            // matches, which leads to a null return.
            OSImageItem osImage = PlatformFacade.GetLoadedImages().SingleOrDefault(i => i.Imageid == imageId);
            if (osImage == null)
                return null;
            return osImage.ImageName;
        }
    }
}
