using System;
using BriveTor.ASM.Common;
using Xunit;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace LanroNia.Tests.BusinessLogic
{
    // The business transaction every service call runs in: it carries the caller's token to the
    // data layer's transaction, and commits only what it began.
    public class TransactionTests
    {
        [Fact]
        public void CommitWithoutBeginIsRefusedAndCarriesTheToken()
        {
            var cfg = new DBConfiguration(new DatabaseConfig { ServerInstance = "localhost", ASMDatabase = "AppDNADB" });
            using (var tr = new Transaction(cfg, "token-1"))
            {
                // Commit needs a BeginTran first, and a rollback doesn't count as one.
                Assert.Throws<InvalidOperationException>(() => tr.CommitTran());
                tr.RollbackTran();
                Assert.Throws<InvalidOperationException>(() => tr.CommitTran());

                // The copy keeps the token but gets its own data-layer transaction.
                var copy = new Transaction(tr);
                Assert.Equal("token-1", copy.Token);
                Assert.NotSame(tr.DBL_Transaction, copy.DBL_Transaction);
                // The implicit conversion hands over the wrapped data-layer transaction itself.
                BriveTor.ASM.DataLayer.BaseLayer.Transaction dbl = tr;
                Assert.Same(tr.DBL_Transaction, dbl);
            }
        }
    }
}
