#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.drv
{
    using System;
    using System.Data;

    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

    /// <summary>
    /// The driver views (SignedDriverFile, UnsignedDriverFile, SignedDriverPackage, UnsignedDriverPackage): each reads
    /// the rows of its query once a run, and the driver rules of the run share them.
    /// </summary>
    public abstract class DriverView<T> : View<T> where T : DriverView<T>
    {
        #region marshalling

        /// <summary>
        /// The query takes no bound parameters. Its values are written into the text by Retrieve.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
        }

        protected override void Marshal(Transaction aTran)
        {
        }

        protected override void Unmarshal(Transaction aTran)
        {
        }

        #endregion

        #region protected methods

        /// <summary>
        /// The rows of the query, of the kind of driver (driver_type: the query's {DRIVER_TYPE}, null where it has none).
        /// </summary>
        protected static T[] Retrieve(Transaction tran, ReportDataGenerator caller, string sql_resource, Enum driver_type)
        {
            T[] rows;
            // Callers retrieving the same T run one at a time, so a second caller waits and then
            // finds the cached rows instead of running the query again.
            lock (typeof(T))
            {
                // the driver rules of a run share the rows (of each kind)
                string key = typeof(T[]).FullName;
                if (driver_type != null)
                    key += "." + driver_type;
                if (caller.TryGetCachedData(key, out rows))
                    return rows;

                tran.CreateCommand();

                string strSQL = Resource.GetStringResource(sql_resource);
                strSQL = strSQL.Replace("{APP_IDS}", caller.ApplicationIDs);
                if (driver_type != null)
                    strSQL = strSQL.Replace("{DRIVER_TYPE}", Convert.ToInt32(driver_type).ToString());
                tran.Cmd.CommandText = strSQL;
                tran.Cmd.CommandType = CommandType.Text;

                rows = AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
                // The rows are cached before returning, so the other rules of the run reuse them
                // without querying.
                caller.CacheData(key, rows);
                return rows;
            }
        }

        #endregion
    }
}
