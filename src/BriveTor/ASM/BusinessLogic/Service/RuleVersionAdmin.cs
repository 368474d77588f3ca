/*
 * Returns a rule's version log as a typed data table, read through RuleVersion.GetVersionLog
 * inside a token-based PermissionsServiceHelper transaction.
 */
#region

using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.DataSets;

#endregion

namespace BriveTor.ASM.BusinessLogic.Service
{
    public class RuleVersionAdmin
    {
        #region API

        public static RuleDataSet.VersionLogDataTable VersionLog(
            string token,
            int rule_id
            )
        {
            using (var serviceHelper = new PermissionsServiceHelper(token))
            {
                // The result stays null only if GetVersionLog returns null. If that call throws,
                // CommitTran is skipped and nothing is returned.
                RuleDataSet.VersionLogDataTable result = null;

                serviceHelper.BeginTran();

                //START*************************************

                result = RuleVersion.GetVersionLog(serviceHelper.Transaction, rule_id);

                //END*****************************************
                serviceHelper.CommitTran();

                return result;
            }
        }

        #endregion API
    }
}
