/*
 * Sets or clears a fingerprint's alias through the data layer. Then, within the same transaction,
 * it refreshes the reporting data for the application the fingerprint is stuck to, if there is
 * one.
 */
using System.Collections.Generic;
using System.Linq;

using BriveTor.ASM.Common.BusinessLogic;
using System.Data.SqlClient;

using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic
{
    public class FingerprintAlias
    {
        public static void Set(Transaction tran, int fp_id, string product_name, string manufacturer, string version_string)
        {
            fin_fingerprint.SetFingerprintAlias(tran.DBL_Transaction, fp_id, product_name, manufacturer, version_string);
            UpdateReportingRepository(tran, fp_id);
        }

        public static void Clear(Transaction tran, int fp_id)
        {
            fin_fingerprint.ClearFingerprintAlias(tran.DBL_Transaction, fp_id);
            UpdateReportingRepository(tran, fp_id);
        }

        private static void UpdateReportingRepository(Transaction tran, int fp_id)
        {
            fin_fingerprint[] fingerprints = new fin_fingerprint { fingerprint_id = fp_id }.Lookup(tran);
            // Nothing is refreshed when no fingerprint has this id or when the fingerprint has no
            // sticky application.
            if (fingerprints.Length > 0)
            {
                if (fingerprints[0].sticky_application_id != null)
                {
                    // The refresh runs as the authenticated user and covers all report queries for
                    // that single application id.
                    BusinessLogic.User user = new AuthenticatedUser().GetUser(tran);
                    ReportingRepositoryAdmin admin = new ReportingRepositoryAdmin (tran, user);
                    List<int> ids = new List<int>();
                    ids.Add(fingerprints[0].sticky_application_id.Value);
                    admin.RefreshDueToApplicationChange(ids, ReportingRepositoryAdmin.ReportQueries.AllReports, null);
                }
            }
        }
    }
}
