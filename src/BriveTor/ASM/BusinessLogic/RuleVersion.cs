/*
 * Business entity over asm_rule_version records, built inside a transaction either empty or for a
 * given id. A static helper loads the version log of one rule.
 */
using System.Web;

using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Licensing.Client;
using BriveTor.ASM.Licensing.Server;

namespace BriveTor.ASM.BusinessLogic
{
    public class RuleVersion : Entity<asm_rule_version>
    {
        #region Constructors

        public RuleVersion(Transaction transaction)
            : base(transaction)
        {
        }

        public RuleVersion(Transaction transaction, int id)
            : base(transaction, id)
        {
        }
        #endregion



        /// <summary>
        /// Creates a fresh typed VersionLog table and lets a throwaway entity fill it for the given
        /// rule_id. This takes the data-layer Transaction type, not the one the constructors
        /// receive.
        /// </summary>
        public static RuleDataSet.VersionLogDataTable GetVersionLog(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, int rule_id)
        {
            RuleDataSet.VersionLogDataTable dt = new RuleDataSet.VersionLogDataTable();
            asm_rule_version ruleVersionEntity = new asm_rule_version();
            ruleVersionEntity.Fill(tran, dt, rule_id);
            return dt;
        }

    }
}
