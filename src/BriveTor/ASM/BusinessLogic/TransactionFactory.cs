/*
 * Creates business Transactions for a token. Create begins a transaction of the requested length
 * on a new TokenServiceHelper and returns its Transaction. CreateLong returns whatever
 * BeginLongTran yields on a new helper.
 */
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.BaseLayer;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace BriveTor.ASM.BusinessLogic
{
    public class TransactionFactory
    {
        public static Transaction Create(string token, Transaction.TransactionLengthEnum tranLength)
        {
            TokenServiceHelper helper = new TokenServiceHelper(token);
            helper.BeginTran(tranLength);
            return helper.Transaction;
        }

        public static Transaction CreateLong(string token)
        {
            return new TokenServiceHelper(token).BeginLongTran();
        }
    }
}
