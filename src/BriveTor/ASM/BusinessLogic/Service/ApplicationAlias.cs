using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.DataLayer.StoredProcedure;
using BriveTor.ASM.Common.BusinessLogic;
using static BriveTor.ASM.Common.BusinessLogic.Transaction;

namespace BriveTor.ASM.BusinessLogic.Service
{
    /// <summary>
    /// Aliasing APIs - restricted access required.
    /// </summary>
    public class ApplicationAlias
    {

        /// <summary>
        /// Read aliases for an application, requires is_up_to_date token for the cache.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="sticky_ids"></param>
        /// <param name="hash"></param>
        /// <param name="is_up_to_date"></param>
        /// <returns></returns>
        public static List<ASM.BusinessLogic.Objects.Application> ReadApplicationAliases(string token, List<int> sticky_ids, ref string hash, out bool is_up_to_date)
        {
            // Starts empty, so an up-to-date cache yields an empty list, never null.
            List<ASM.BusinessLogic.Objects.Application> ret = new List<ASM.BusinessLogic.Objects.Application>();

            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(TransactionLengthEnum.Short);

                // if we are up to date then return no results - nothing has changed.
                if (ASM.BusinessLogic.ApplicationAlias.CacheIsUptoDate(sh.Transaction, ref hash))
                {
                    is_up_to_date = true;
                    ret = new List<ASM.BusinessLogic.Objects.Application>();
                }
                else
                {
                    is_up_to_date = false;
                    // The list is only filled when the caller's cache is stale, limited to the
                    // given sticky ids.
                    ret = ASM.BusinessLogic.ApplicationAlias.Read(sh.Transaction, sticky_ids);
                }

                sh.CommitTran();
            }
            return ret;
        }

        /// <summary>
        /// Set an alias for an application
        /// </summary>
        /// <param name="token"></param>
        /// <param name="app_sid"></param>
        /// <param name="product_name"></param>
        /// <param name="manufacturer"></param>
        /// <param name="version_string"></param>
        public static void SetApplicationAlias(string token, int app_sid, string product_name, string manufacturer, string version_string)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(TransactionLengthEnum.Short);

                // The alias is written both to the application alias store and to the reporting
                // repository in one transaction, so both commit together. Keep the two calls in
                // step.
                ASM.BusinessLogic.ApplicationAlias.Set(sh.Transaction, (StickyApplicationId)app_sid, product_name, manufacturer, version_string);
                ReportingRepositoryAdmin.SetApplicationAlias(sh.Transaction, app_sid, product_name, manufacturer, version_string);

                sh.CommitTran();
            }
        }

        /// <summary>
        /// Clear an alias for an application
        /// </summary>
        /// <param name="token"></param>
        /// <param name="app_sid"></param>
        public static void ClearApplicationAlias(string token, int app_sid)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(TransactionLengthEnum.Short);

                // Clearing mirrors Set: both stores change in the same transaction.
                ASM.BusinessLogic.ApplicationAlias.Clear(sh.Transaction, (StickyApplicationId)app_sid);
                ReportingRepositoryAdmin.ClearApplicationAlias(sh.Transaction, app_sid);

                sh.CommitTran();
            }
        }

        /// <summary>
        /// Set a fingerprint alias
        /// </summary>
        /// <param name="token"></param>
        /// <param name="fp_id"></param>
        /// <param name="product_name"></param>
        /// <param name="manufacturer"></param>
        /// <param name="version_string"></param>
        public static void SetFingerprintAlias(string token, int fp_id, string product_name, string manufacturer, string version_string)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(TransactionLengthEnum.Short);

                // Fingerprint aliases are only written through FingerprintAlias; the reporting
                // repository is not updated here.
                FingerprintAlias.Set(sh.Transaction, fp_id, product_name, manufacturer, version_string);

                sh.CommitTran();
            }

        }

        /// <summary>
        /// Clear a fingerprint alias.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="fp_id"></param>
        public static void ClearFingerprintAlias(string token, int fp_id)
        {
            using (var sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(TransactionLengthEnum.Short);

                FingerprintAlias.Clear(sh.Transaction, fp_id);

                sh.CommitTran();
            }

        }

    }
}
