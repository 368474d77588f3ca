using System;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// A connection to a ConfigMgr site that the Collector reads its entities through (WqlConnection over WMI)
    /// </summary>
    public abstract class Connection : IDisposable
    {
        /// <summary>
        /// The ConfigMgr version of the site, known once the connection is open
        /// </summary>
        public TargetSCCMversion TargetVersion { get; protected set; }

        /// <summary>
        /// Implementations connect here; TargetVersion is only meaningful once this has returned.
        /// </summary>
        public abstract void Open(string host, string site, string user, string password);

        public abstract string Host { get; }

        public abstract string Site { get; }

        public abstract string User { get; }

        public abstract string Password { get; }

        /// <summary>
        /// Close and Dispose are separate abstract members, so each implementation decides whether
        /// one calls the other.
        /// </summary>
        public abstract void Close();

        public abstract void Dispose();

        /// <summary>
        /// Reads every entity of the class
        /// </summary>
        public abstract Reader Query(string objclass);
    }
}
