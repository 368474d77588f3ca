/*
 * Detects the Dojo library version in IE capture files by regex. The constructor passes the
 * supported version and the capture group name to LibRegexRule and registers one pattern. That
 * pattern captures the brace-delimited object assigned to dojo.version. GetCurrentVersion
 * overrides the base's version extraction: it pulls the major, minor and patch fields out of that
 * object text with a per-field regex and joins them with dots.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.IEModule.LIB
{
    /// <summary>
    /// An array of third-party components that can be scanned for v11 compatibility.
    /// </summary>
    public class IE9_LIB_DOJO_001 : LibRegexRule<IECaptureFile>
    {
        #region CONSTANTS
        /// <summary>
        /// Supported version string handed to the base constructor.
        /// </summary>
        const string SupportedVersion = "1.6.1";
        /// <summary>
        /// Must equal the group name written in the pattern below, because both the base and
        /// GetCurrentVersion look the group up by this name.
        /// </summary>
        const string CaptureGroupName = "capturedGroup";
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleGroup"></param>
        /// <param name="fileRetriever"></param>
        public IE9_LIB_DOJO_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever)
            : base(ruleGroup, fileRetriever, SupportedVersion, CaptureGroupName)
        {
            // The lazy match stops at the first closing brace. For example, "dojo.version =
            // {major: 1, minor: 6, patch: 1}" captures "{major: 1, minor: 6, patch: 1}".
            Regexes = new List<string>
                          {
                              @"dojo\.version\s*?\=\s*?(?<capturedGroup>\{.*?\})"
                          };
        }

        #region OVERRIDED METHODS
        /// <summary>
        /// Extracts all components of current lib version. Concatenates them and returns.
        /// </summary>
        /// <param name="versionMatch"></param>
        /// <returns></returns>
        protected override string GetCurrentVersion(Match versionMatch)
        {
            // Text of the object literal captured by the constructor's pattern.
            string versionBody = versionMatch.Groups[CaptureGroupName].Value;

            // For the example object this builds "1.6.1". A missing field contributes an empty
            // string, giving for instance "1..1".
            string currentVersion = GetVersionPart(versionBody, "major") + ".";
            currentVersion += GetVersionPart(versionBody, "minor") + ".";
            currentVersion += GetVersionPart(versionBody, "patch");

            return currentVersion;
        }

        private string GetVersionPart(string versionBody, string partName)
        {
            // For "minor" the pattern is minor\:\s*?(?<minor>\d). It captures exactly one digit
            // after the field name and colon.
            string versionRegexString = string.Format(@"{0}\:\s*?(?<{0}>\d)", partName);
            Regex versionRegex = new Regex(versionRegexString);
            // When there is no match, the group's Value is an empty string rather than null.
            return versionRegex.Match(versionBody).Groups[partName].Value;
        }
        #endregion
    }
}
