#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.drv
{
    using System.Collections.Generic;

    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

    /// <summary>
    /// The kernel-mode driver files (.sys) the applications install that carry an Authenticode signature.
    /// </summary>
    public class SignedDriverFile : DriverFileView<SignedDriverFile>
    {
        #region marshalling

        /// <summary>
        /// Rows go through DriverFileView.ReadRow, so this query must return that class's column
        /// order.
        /// </summary>
        protected static SignedDriverFile ObjectFactory(object[] aValues)
        {
            return ReadRow(aValues);
        }

        #endregion

        #region public methods

        public static SignedDriverFile[] RetrieveSignedDriverFiles(Transaction tran, ReportDataGenerator caller)
        {
            // A null driver type means no {DRIVER_TYPE} replacement and a cache key with no
            // suffix.
            return Retrieve(tran, caller, "BriveTor.ASM.Common.RuleModules.drv.SignedDriverFile.sql", null);
        }

        /// <summary>
        /// Whether every one of the files (the files of a driver package) that the application installs is a signed driver.
        /// </summary>
        public static bool IsPackageWithOnlySignedDrivers(Transaction tran, ReportDataGenerator caller, int application_id, List<string> file_names)
        {
            // The rows come from the run's cache, so checking many applications costs one query.
            return IsPackageWithOnly(RetrieveSignedDriverFiles(tran, caller), application_id, file_names);
        }

        #endregion
    }
}
