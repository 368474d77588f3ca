#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.drv
{
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

    /// <summary>
    /// The driver packages (.inf files, with their content) of the applications that no signed catalog of the
    /// same application covers; the driver rules read each package's files from the inf.
    /// </summary>
    public class UnsignedDriverPackage : DriverPackageView<UnsignedDriverPackage>
    {
        #region marshalling

        /// <summary>
        /// Rows go through DriverPackageView.ReadRow: application_id, filename, binary.
        /// </summary>
        protected static UnsignedDriverPackage ObjectFactory(object[] aValues)
        {
            return ReadRow(aValues);
        }

        #endregion

        #region public methods

        public static UnsignedDriverPackage[] RetrieveUnsignedDriverPackages(Transaction tran, ReportDataGenerator caller)
        {
            // No driver type is passed, so {DRIVER_TYPE} stays untouched and the rows are cached
            // under the type name.
            return Retrieve(tran, caller, "BriveTor.ASM.Common.RuleModules.drv.UnsignedDriverPackage.sql", null);
        }

        #endregion
    }
}
