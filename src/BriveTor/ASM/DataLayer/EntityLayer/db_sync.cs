/*
 * Reads and writes the db_sync row on its own connection and transaction, apart from the caller's,
 * so its changes commit on their own. The constructor opens the connection, begins a transaction
 * and can load the row. Assigning sync stores a copy and marks the object as written. Dispose
 * writes the row back only if sync was assigned, then commits; if the write or the commit throws,
 * it rolls back and does not rethrow. Hash uses the same setup to run a checksum query over the
 * table.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// The database sync/lock object. Allows for synchronisation to be performed (outside the Database itself)
    /// </summary>
    public class db_sync : IDisposable
    {
        public const string DB_APP_LOCK_NAME = "DEL.db_sync";

        private byte[]                  _sync;
        private DbProviderFactory       _provider_factory;
        private bool                    _written = false;
        private DbConnection            _cnx;
        private DbCommand               _cmd;
        private bool                    _disposed;

        #region Properties

        public byte[] sync
        {
            get { return _sync; }
            // The setter copies the array, so later changes to the caller's array are not saved.
            // Assigning null also counts as a write.
            set
            {
                if (value == null)
                {
                    _sync = null;
                }
                else
                {
                    _sync = new byte[value.Length];
                    Array.Copy(value, _sync, value.Length);
                }
                _written = true;
            }
        }

        #endregion

        /// <summary>
        /// This Data Object uses its own Database connection (to help prevent deadlocks).
        /// </summary>
        /// <param name="tran">This transaction is used to determine which Database to connect to</param>
        /// <param name="retrieve">Should the row be read from the Database or assumed?</param>
        public db_sync(Transaction tran, bool retrieve)
        {
            // This Transaction is only used to get the provider factory and connection string for
            // the same database; all commands below run on the new connection.
            Transaction own_tran = new Transaction(tran.DBConfiguration);
            _provider_factory = own_tran.ProviderFactory;

            // create own connection, to prevent deadlocks
            _cnx = _provider_factory.CreateConnection();
            _cnx.ConnectionString = own_tran.Cnx.ConnectionString;
            _cnx.Open();

            // create own command
            _cmd = _provider_factory.CreateCommand();
            _cmd.Connection = _cnx;
            _cmd.CommandTimeout = _cnx.ConnectionTimeout;
            // Retrieve, the Update in Dispose and Hash's query all run inside this transaction
            // until Dispose commits it or rolls it back.
            _cmd.Transaction = _cnx.BeginTransaction();

            if (retrieve)
                Retrieve();

        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool aUserInvoked)
        {
            if (!_disposed)
            {
                if (aUserInvoked)
                {
                    try
                    {
                        // Update runs only after the sync setter was used; Retrieve alone does not
                        // set _written, so a read-only use just commits. Any exception from Update
                        // or Commit leads to a rollback and is swallowed, so the caller sees no
                        // error.
                        if (_written)
                            Update();
                        _cmd.Transaction.Commit();
                    }
                    catch (Exception)
                    {
                        _cmd.Transaction.Rollback();
                    }
                    _cmd.Dispose();
                    _cnx.Close();
                    _cnx.Dispose();
                }
                _disposed = true;
            }
        }

        #endregion

        #region Methods

        private void Retrieve()
        {
            _cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.db_sync_retrieve.sql");
            _cmd.CommandType = CommandType.Text;

            _cmd.Parameters.Clear();
            SqlParameter param = (SqlParameter)_provider_factory.CreateParameter();
            param.ParameterName = "@locked";    param.SqlDbType = SqlDbType.DateTime;      param.Direction = ParameterDirection.Output;    _cmd.Parameters.Add(param);
            param = (SqlParameter)_provider_factory.CreateParameter();
            param.ParameterName = "@unlocked";  param.SqlDbType = SqlDbType.DateTime;      param.Direction = ParameterDirection.Output;    _cmd.Parameters.Add(param);

            using (DbDataReader reader = _cmd.ExecuteReader())
            {
                // If the query returns no row, _sync keeps its current value, which is null for a
                // new object.
                if (reader.HasRows)
                {
                    reader.Read();
                    _sync = reader["sync"] as byte[];
                }
                reader.NextResult();
            }
        }
        private void Update()
        {
            _cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.db_sync_update.sql");
            _cmd.CommandType = CommandType.Text;

            _cmd.Parameters.Clear();
            SqlParameter param;
            param = (SqlParameter)_provider_factory.CreateParameter();
            param.ParameterName = "@sync"; param.SqlDbType = SqlDbType.Image; param.Direction = ParameterDirection.Input; param.Size = sync.Length; param.Value = sync; _cmd.Parameters.Add(param);

            int rows_affected = _cmd.ExecuteNonQuery();
            // Exactly one row must change. Zero or several rows raise InvalidOperationException,
            // which Dispose catches and answers with a rollback.
            if (rows_affected != 1)
                throw new InvalidOperationException("couldn't update the db_sync row");
        }

        #region Class

        /// <summary>
        /// The object is built with retrieve false and sync is never assigned, so disposing it only
        /// commits. The query averages each row's BINARY_CHECKSUM times 0x10000 and returns it as
        /// text. On an empty table AVG yields NULL, which arrives as DBNull and is returned as the
        /// string "null".
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            using (db_sync db_sync = new db_sync(aTran, false))
            {
                string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[db_sync] WITH (nolock)";

                db_sync._cmd.CommandText = sql;
                db_sync._cmd.CommandType = CommandType.Text;

                object result = db_sync._cmd.ExecuteScalar();
                if (DBNull.Value == result)
                    return "null";
                else
                    return (string)result;
            }
        }

        #endregion

        #endregion
    }
}
