using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule.LIB
{
    /// <summary>
    /// An array of third-party components that can be scanned for v11 compatibility.
    /// </summary>
    internal class IE9_LIB_SCRIPTACULOUS_001 : LibRegexRule<IECaptureFile>
    {
        #region CONSTANTS
        /// <summary>
        /// Handed to the base as the supported Scriptaculous version.
        /// </summary>
        const String SupportedVersion = "1.9.0";
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleGroup"></param>
        /// <param name="fileRetriever"></param>
        public IE9_LIB_SCRIPTACULOUS_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, SupportedVersion, VersionRegexCaptureGroupName)
        {
            // Same shape as the Prototype rule: Version must be the first key with a single-quoted
            // value; e.g. Version: '1.8.1' yields 1.8.1.
            this.Regexes = new List<string> { @"\bvar\s+Scriptaculous\s*=\s*{\s*Version\s*:\s*'(?<ver>.*?)'" };
        }
  }
}
