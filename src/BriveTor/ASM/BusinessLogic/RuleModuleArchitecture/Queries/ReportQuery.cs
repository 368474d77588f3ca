using System.Data;
using System.Data.Common;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    /// <summary>
    /// Base of the report queries: runs a query's SQL and keeps what it returned,
    /// every result set in data_set, or the open reader in data_reader.
    /// </summary>
    public abstract class ReportQuery
    {
        public DataSet data_set;
        protected DbDataReader data_reader;

        /// <summary>
        /// Each call replaces data_set with a new DataSet, holding one table per result set, and
        /// returns the number of rows Fill added.
        /// </summary>
        protected virtual int Execute(Transaction cbol_tran, string sql)
        {
            DataLayer.BaseLayer.Transaction dbl_tran = cbol_tran.DBL_Transaction;
            dbl_tran.Cmd = dbl_tran.CreateCommand();
            dbl_tran.Cmd.CommandText = sql;
            dbl_tran.Cmd.CommandType = CommandType.Text;

            DbDataAdapter adapter = dbl_tran.ProviderFactory.CreateDataAdapter();
            adapter.SelectCommand = dbl_tran.Cmd;
            data_set = new DataSet();
            return adapter.Fill(data_set);
        }

        /// <summary>
        /// Reuses the transaction's current command; the reader is left open in data_reader for the
        /// caller.
        /// </summary>
        protected int ExecuteReader(Transaction cbol_tran, string sql)
        {
            DataLayer.BaseLayer.Transaction dbl_tran = cbol_tran.DBL_Transaction;
            dbl_tran.Cmd.CommandText = sql;
            dbl_tran.Cmd.CommandType = CommandType.Text;

            data_reader = dbl_tran.Cmd.ExecuteReader();
            return data_reader.RecordsAffected;
        }
    }
}
