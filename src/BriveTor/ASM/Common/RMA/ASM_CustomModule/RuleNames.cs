/*
 * Declares rule identifier strings for one module. Each value equals its field name, so no two
 * constants in the class share a value.
 */
namespace BriveTor.ASM.Common.RMA.ASM_CustomModule
{
    public class RuleNames
    {
        /// <summary>
        /// This is the only value that does not start with CM_.
        /// </summary>
        public const string RulePropertiesImplementation = "RulePropertiesImplementation";

        public const string CM_CA_001 = "CM_CA_001";


        public const string CM_FILE_001 = "CM_FILE_001";


        public const string CM_INI_001 = "CM_INI_001";


        public const string CM_PROP_001 = "CM_PROP_001";


        public const string CM_REG_001 = "CM_REG_001";


        public const string CM_LANGFILE_001 = "CM_LANGFILE_001";

        public const string CM_LANGFILE_002 = "CM_LANGFILE_002";


    }
}
