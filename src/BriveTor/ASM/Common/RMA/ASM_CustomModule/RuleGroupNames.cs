/*
 * Declares three group identifier strings, and each value is spelled exactly like its field name.
 */
namespace BriveTor.ASM.Common.RMA.ASM_CustomModule
{
    public class RuleGroupNames
    {
        /// <summary>
        /// Unlike the two all-capital constants below, this value is in mixed case.
        /// </summary>
        public const string RuleGroupPropertiesImplementation = "RuleGroupPropertiesImplementation";

        /// <summary>
        /// Hardcoded Paths
        /// </summary>
        public const string HARDCODED = "HARDCODED";

        /// <summary>
        /// Language
        /// </summary>
     
        public const string LANGUAGE = "LANGUAGE";


    }
}
