using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Common.RuleModules
{
    /// <summary>
    /// The kinds of xml references.
    /// </summary>
    public enum ReferenceType
    {
        /// <summary>
        /// Indicates a Xml Link element.
        /// </summary>
        Link = 1,

        /// <summary>
        /// Indicates a Xml Script element.
        /// </summary>
        Script = 2,

        /// <summary>
        /// Indicates a Xml Css element.
        /// </summary>
        Css = 3,
    }

    /// <summary>
    /// Processes a captured file against rules.
    /// </summary>
    public interface IProcessor
    {
        /// <summary>
        /// Process the capture file. 
        /// </summary>
        /// <param name="captureFile">The captured file to be rule-processed.</param>
        /// <returns>Dictionaries containing properties</returns>
        IEnumerable<Dictionary<string, string>> Process(CaptureFile captureFile);

        /// <summary>
        /// Process the capture file.
        /// </summary>
        /// <param name="captureFile">The captured file to be rule-processed.</param>
        /// <returns>Enumeration of Microcell</returns>
        IEnumerable<Microcell> ProcessMicrocell(CaptureFile captureFile);
    }
}
