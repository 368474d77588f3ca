using System.ComponentModel;

namespace BriveTor.ASM.Integration.Authz
{
    /// <summary>
    /// A Win32 call of the Authz wrappers failed: which wrapper, which API and its error
    /// </summary>
    public class Win32ApiException : Win32Exception
    {
        /// <summary>
        /// NativeErrorCode keeps error; Message adds its system text after method and api.
        /// </summary>
        public Win32ApiException(string method, string api, int error)
            : base(error, string.Format("{0}: {1} failed: {2}", method, api, new Win32Exception(error).Message))
        {
        }
    }
}
