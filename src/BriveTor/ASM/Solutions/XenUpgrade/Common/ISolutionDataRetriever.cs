using System.Collections.Generic;
using BriveTor.ASM.Common.Extensions;

namespace BriveTor.ASM.Solutions.XenUpgrade.Common
{
    /// <summary>
    /// Where the solutions of a template and their settings are read from (the web services on the client, the
    /// business logic on the server).
    /// </summary>
    public interface ISolutionDataRetriever
    {
        /// <summary>
        /// Returns the solutions stored for the given template.
        /// </summary>
        List<SolutionConfig> GetSolutions(ISolutionTemplate template);

        /// <summary>
        /// Returns the saved settings of one solution, keyed by setting name.
        /// </summary>
        Dictionary<string, string> GetSolutionSettings(string solutionIdentifier);

        /// <summary>
        /// Returns the ids held in the named selection.
        /// </summary>
        List<int> GetSelection(string selectionName);

        /// <summary>
        /// The name of the loaded OS image, or null when it is not loaded.
        /// </summary>
        string GetLoadedImage(int imageId);
    }
}
