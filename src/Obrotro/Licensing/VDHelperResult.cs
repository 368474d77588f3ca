/*
 * Result codes for licensing helper calls, where SUCCESS is 0 and each later member counts up by
 * one, so ERROR is 1 and LS_INCOMPATIBLE is 19.
 */
namespace Obrotro.Licensing
{
    internal enum VDHelperResult
    {
        /// <summary>
        /// Only SUCCESS has an explicit value, so inserting a member shifts the number of every
        /// member after it.
        /// </summary>
        SUCCESS = 0,
                    ERROR,
                    INVALID_PARAMETER,
                    MEM_ALLOC_ERROR,
                    ERROR_CONV_TO_UTF8,
                    ERROR_CONV_TO_WCHAR,
                    ERROR_FLEX_LM_VERSION,
                    ERROR_INVALID_LICENSE_LIMIT,
                    INVALID_VD_STRING,
                    LS_DOWN,
                    SET_ATTRIBS_ERROR,
                    CREATE_JOBHANDLE_ERROR,
                    BADFLEXSTATE_ERROR,
                    NO_STARTUP_LIC,
                    NO_PRODUCT_LIC,
                    INVALID_CONFIG,
                    NO_LICENSES,
                    INVALID_SA_DATE,
                    LS_RECONNECTED,
                    LS_INCOMPATIBLE
    }
}
