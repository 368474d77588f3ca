using System.Collections.Generic;

namespace HyperVVMPlugin
{
    /// <summary>
    /// Hands out the Hyper-V client of the host a wizard or VM execution profile names (hostname, username, password).
    /// </summary>
    internal static class HyperVCommon
    {
        /// <summary>
        /// Builds a new connection and client on every call, so nothing is cached or shared between
        /// calls.
        /// </summary>
        public static HyperVClient Get(IDictionary<string, string> config)
        {
            return new HyperVClient(new WmiConnection(config));
        }
    }
}
