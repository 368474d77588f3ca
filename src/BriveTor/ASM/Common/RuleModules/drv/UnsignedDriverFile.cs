#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.drv
{
    using System.Collections.Generic;

    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

    /// <summary>
    /// The driver files the applications install that carry no Authenticode signature, of one kind of driver.
    /// </summary>
    public class UnsignedDriverFile : DriverFileView<UnsignedDriverFile>
    {
        /// <summary>
        /// The kind of driver (the .sql selects on its value).
        /// </summary>
        public enum DRIVER_TYPE
        {
            /// <summary>
            /// The number is written into the query through Convert.ToInt32, so renumbering changes
            /// what is selected. The name becomes the cache key suffix, so renaming changes only
            /// the key.
            /// </summary>
            DRIVERS = 0,        // kernel-mode drivers (.sys)
            _32_BIT = 1,        // 32-bit drivers (.sys, .drv, .vxd)
            x64 = 2,            // 64-bit drivers (.sys)
            DRIVER_16BIT = 3,   // 16-bit drivers (.drv, .vxd)
        }

        #region marshalling

        protected static UnsignedDriverFile ObjectFactory(object[] aValues)
        {
            return ReadRow(aValues);
        }

        #endregion

        #region public methods

        public static UnsignedDriverFile[] RetrieveUnsignedDriverFiles(Transaction tran, ReportDataGenerator caller, DRIVER_TYPE type)
        {
            // The type is never null here, so each kind gets its own query and its own cache
            // entry.
            return Retrieve(tran, caller, "BriveTor.ASM.Common.RuleModules.drv.UnsignedDriverFile.sql", type);
        }

        /// <summary>
        /// Whether every one of the files (the files of a driver package) that the application installs is an unsigned driver of the kind.
        /// </summary>
        public static bool IsPackageWithOnlyUnsignedDrivers(Transaction tran, ReportDataGenerator caller, int application_id, List<string> file_names, DRIVER_TYPE type)
        {
            // Only rows of the given kind are checked. A file listed only under another kind makes
            // the answer false.
            return IsPackageWithOnly(RetrieveUnsignedDriverFiles(tran, caller, type), application_id, file_names);
        }

        #endregion
    }
}
