using System;
using System.Data.Common;
using DBL = BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Common.BusinessLogic
{
    // The business layer's transaction: the data layer's Transaction together with the
    // session token of the caller it runs for.
    public class Transaction : IDisposable
    {
        public enum TransactionLengthEnum
        {
            Short,
            Medium,
            Long,
            VeryLong,
            Chained,
        }

        private DBL.Transaction _dbl_transaction;
        private string _token;
        private bool _begun = false;
        private bool _disposed = false;

        public Transaction(DBConfiguration cfg, string token)
        {
            _dbl_transaction = new DBL.Transaction(cfg);
            _token = token;
        }

        public Transaction(DBConfiguration cfg) : this(cfg, null)
        {
        }

        /// <summary>
        /// Built this way, the transaction's Token stays null.
        /// </summary>
        public Transaction(DBL.Transaction dbl_transaction)
        {
            _dbl_transaction = dbl_transaction;
        }

        /// <summary>
        /// A new data layer transaction is built from the other one's, and the caller's token is
        /// carried over.
        /// </summary>
        public Transaction(Transaction that) : this(new DBL.Transaction(that.DBL_Transaction))
        {
            _token = that.Token;
        }

        public DBL.Transaction DBL_Transaction
        {
            get { return _dbl_transaction; }
        }

        public string Token
        {
            get { return _token; }
        }

        /// <summary>
        /// This lets a business Transaction be passed where the data layer expects one; null maps
        /// to null.
        /// </summary>
        public static implicit operator DBL.Transaction(Transaction transaction)
        {
            return (transaction == null) ? null : transaction.DBL_Transaction;
        }

        public DbCommand CreateCommand()
        {
            return _dbl_transaction.CreateCommand();
        }

        public void BeginTran(TransactionLengthEnum length = TransactionLengthEnum.Short)
        {
            // Long, VeryLong and Chained pass true and Short and Medium pass false, so this
            // depends on the enum's declaration order.
            _dbl_transaction.BeginTran(length >= TransactionLengthEnum.Long);
            _begun = true;
        }

        public void CommitTran()
        {
            // Commit needs a BeginTran on this same object. Rollback has no such check.
            if (!_begun)
            {
                throw new InvalidOperationException("CommitTran() without a BeginTran() on this transaction");
            }
            // The flag is cleared before committing, so a failed commit cannot be retried here
            // without a new BeginTran.
            _begun = false;
            _dbl_transaction.CommitTran();
        }

        public void RollbackTran()
        {
            _begun = false;
            _dbl_transaction.RollbackTran();
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _dbl_transaction.Dispose();
                _disposed = true;
            }
        }
    }
}
