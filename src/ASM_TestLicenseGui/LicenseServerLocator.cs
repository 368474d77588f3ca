/*
 * Identifies a license server by machine name and TCP port, shown as "machine:port".
 */
using System;

namespace ASM_TestLicenseGui
{
    public struct LicenseServerLocator : IEquatable<LicenseServerLocator>
    {
        public string machine;
        public string tcp_port;

        public override string ToString()
        {
            return machine + ":" + tcp_port;
        }

        /// <summary>
        /// Two locators are equal when both machine and port match ignoring case.
        /// </summary>
        public bool Equals(LicenseServerLocator other)
        {
            return (String.Compare(this.machine, other.machine, true) == 0 &&
                    String.Compare(this.tcp_port, other.tcp_port, true) == 0);
        }
    }
}
