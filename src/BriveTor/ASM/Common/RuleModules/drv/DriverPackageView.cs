#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.drv
{
    using System;

    /// <summary>
    /// The driver packages (.inf files, with their content) of the applications (SignedDriverPackage,
    /// UnsignedDriverPackage); the driver rules read each package's files from the inf.
    /// </summary>
    public abstract class DriverPackageView<T> : DriverView<T> where T : DriverPackageView<T>, new()
    {
        #region members

        public int? _application_id = null;
        public string _filename;
        public byte[] _binary;

        #endregion

        #region marshalling

        // the row of the query (each view's ObjectFactory)
        protected static T ReadRow(object[] aValues)
        {
            T obj = new T();

            int idx = 0;

            // Columns are read by position: application_id, filename, binary. binary is the
            // package content as a byte array, or null where the column is DBNull.
            obj._application_id = aValues[idx] == DBNull.Value ? null : (int?)((int)aValues[idx]);
            obj._filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._binary = aValues[++idx] == DBNull.Value ? null : (byte[])aValues[idx];

            return obj;
        }

        #endregion
    }
}
