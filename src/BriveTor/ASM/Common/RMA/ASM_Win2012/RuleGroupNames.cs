/*
 * Holds group-name string constants, and each value equals its own identifier, for example
 * "WRP12". The ASM_FFModule namespace also declares a class named RuleGroupNames with a different
 * set of names, so the namespace in scope decides which class a bare reference resolves to.
 */
using System.Linq.Expressions;

namespace BriveTor.ASM.Common.RMA.ASM_Win2012
{
    /// <summary> 
    /// Class to declare all rule group names as constants 
    /// </summary>
    public class RuleGroupNames
    {
        //rule groups for each module/application
        public const string WRP12 = "WRP12";
        public const string UAC12 = "UAC12";
        public const string DepComp12 = "DepComp12";
        public const string OSV12 = "OSV12";
        /// <summary>
        /// The second character of S0I12 is the digit zero in both the name and the value, so a
        /// string typed with the letter O is not equal to it.
        /// </summary>
        public const string S0I12 = "S0I12";
        public const string DRV12 = "DRV12";
        public const string OBS12 = "OBS12";
        public const string BEST12 = "BEST12";
        public const string ENVIRO12 = "ENVIRO12";
        public const string SERVER12 = "SERVER12";
        public const string SERVER_CORE12 = "SERVER_CORE12";
        public const string SHELL12 = "SHELL12";
        public const string TERMSRV12 = "TERMSRV12";
        public const string ANOM12 = "ANOM12";
        /// <summary>
        /// Identifiers and values here may begin with a lower-case letter, as in x16bit12. Equality
        /// is case-sensitive, so "X16bit12" would not match.
        /// </summary>
        public const string x16bit12 = "x16bit12";
        public const string HARDCODED12 = "HARDCODED12";
        
    }
}
