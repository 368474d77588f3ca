using System;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.BaseLayer
{
    /// <summary>
    /// Summary description for StoredProcedureScripts.
    /// </summary>
    public abstract class StoredProcedureBase<Derived_Procedure> : EntityBase
        where Derived_Procedure : new()
    {
        private string _procedurename;
        static object _lock = new object();
        /// <summary>
        /// ThreadStatic and declared in a generic class, so each thread holds its own command for
        /// each Derived_Procedure type.
        /// </summary>
        [System.NonSerialized]
        [ThreadStatic]
        private static System.Data.Common.DbCommand _cmd;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ProcedureName">Stored Procedure Name</param>
        public StoredProcedureBase(string ProcedureName)
        {
            _procedurename = ProcedureName;
        }

        /// <summary>
        /// Call to bind database parameters 
        /// </summary>
        /// <param name="tran">Transaction</param>
        public abstract void BindParams(Transaction tran);

        /// <summary>
        /// Call to execute the stored procedure, making good use of relational managed transactions
        /// </summary>
        /// <param name="tran">Transaction</param>
        public void Execute(Transaction tran)
        {
            // Bind command to transaction
            this.JoinTran(tran);

            // Build parameters for the stored procedure
            tran.Cmd.CommandText = _procedurename;
            // With StoredProcedure, CommandText is read as the procedure name rather than SQL
            // text.
            tran.Cmd.CommandType = CommandType.StoredProcedure;

            // Execute the procedure
            this.ExecuteNonQuery(tran);
        }

        /// <summary>
        /// Execute command as specified
        /// </summary>
        /// <param name="aTran">The fully instantiated database transaction instance</param>
        /// <returns>returns true where one or more rows matched and was updated</returns>
        protected bool ExecuteNonQuery(Transaction aTran)
        {
            // Marshal runs before execution and Unmarshal after, both against the command bound to
            // aTran.
            Marshal(aTran);
            bool aRecordsAffected = (DbReliableExecutor.ExecuteNonQuery(aTran) > 0);
            Unmarshal(aTran);

            //unbind tran from command
            aTran.Cmd.Connection = null;
            // Detached after every run so the cached command holds no connection and the
            // transaction no longer refers to it between calls.
            aTran.Cmd = null;

            return aRecordsAffected;
        }

        /// <summary>
        /// Binds the stored procedure to the transaction
        /// </summary>
        /// <param name="tran">Transaction</param>
        protected void JoinTran(Transaction tran)
        {
            // Bind command if not already bound
            if (Cmd == null)
            {
                // Set on tran before BindParams so the parameters are added to the command that
                // gets cached. BindParams runs only on the first call on a thread; later calls
                // reuse that command and its parameters.
                tran.Cmd = _cmd = tran.ProviderFactory.CreateCommand();
                this.BindParams(tran);
            }

            // Bind transaction to command
            tran.Cmd = _cmd;
            _cmd.Connection = tran.Cnx;
        }

        protected static System.Data.Common.DbCommand Cmd
        {
            get
            {
                return _cmd;
            }
        }
    }
}
