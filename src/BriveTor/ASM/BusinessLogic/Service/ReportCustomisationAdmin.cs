/*
 * Gives session-token entry points for reading, writing, hashing, deleting, exporting and
 * importing report customisations, and for reading the user's report cover. Each method opens a
 * PermissionsServiceHelper, begins a transaction, and calls the matching static method on
 * ReportCustomisation with helper.Transaction. It then commits and returns the result. Export and
 * Import also look up the authenticated user in that transaction and pass it along.
 * RetrieveReportCover instead reads one user setting, keyed by ReportCoverSetting.
 */
using System.Collections.Generic;

using BriveTor.ASM.DataLayer;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic.Service
{
    public static class ReportCustomisationAdmin
    {

        #region Persistence

        /// <summary>
        /// The calls below go to static methods on ReportCustomisation, while
        /// Objects.ReportCustomisation is the entity type that is passed in and returned.
        /// </summary>
        public static List<Objects.ReportCustomisation> Read(string token, List<int> ids)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                List<Objects.ReportCustomisation> result = ReportCustomisation.Read(helper.Transaction, ids);
                helper.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// Returns the string that ReportCustomisation.Hash computes inside its own transaction; it
        /// takes no ids, so it is not scoped to particular customisations.
        /// </summary>
        public static string Hash(string token)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                string result = ReportCustomisation.Hash(helper.Transaction);
                helper.CommitTran();
                return result;
            }
        }

        public static Objects.ReportCustomisation Create(string token, Objects.ReportCustomisation entity)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                Objects.ReportCustomisation result = ReportCustomisation.Create(helper.Transaction, entity);
                helper.CommitTran();
                return result;
            }
        }

        public static Objects.ReportCustomisation Update(string token, Objects.ReportCustomisation entity)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                Objects.ReportCustomisation result = ReportCustomisation.Update(helper.Transaction, entity);
                helper.CommitTran();
                return result;
            }
        }

        public static Objects.ReportCustomisation Retreive(string token, Objects.ReportCustomisation entity)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                Objects.ReportCustomisation result = ReportCustomisation.Retreive(helper.Transaction, entity);
                helper.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// The report cover image (base64) the user set; empty for the default cover.
        /// </summary>
        public static string RetrieveReportCover(string token)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                User user = new AuthenticatedUser().GetUser(helper.Transaction);
                // Only the cover setting is requested, and the same key is used for the lookup
                // below.
                Dictionary<string, string> settings = user.GetSettings(new List<string> { ReportCoverSetting });
                // The commit happens before the return value is built, which works because the
                // settings are already held in the dictionary.
                helper.CommitTran();
                string cover;
                // A missing key or a stored null both give string.Empty, so callers never get
                // null.
                return settings.TryGetValue(ReportCoverSetting, out cover) && cover != null ? cover : string.Empty;
            }
        }

        /// <summary>
        /// The settings key read by RetrieveReportCover; it must match the key under which the
        /// cover is stored.
        /// </summary>
        public static readonly string ReportCoverSetting = @"BriveTor.ASM.Reporting.ReportCover";

        public static void Delete(string token, List<int> ids)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                ReportCustomisation.Delete(helper.Transaction, ids);
                helper.CommitTran();
            }
        }

        #endregion

        #region Portability

        /// <summary>
        /// Exports the customisations named by identifiers as a single string, produced for the
        /// authenticated user.
        /// </summary>
        public static string Export(string token, string[] identifiers)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                User user = new AuthenticatedUser().GetUser(helper.Transaction);
                string result = ReportCustomisation.Export(helper.Transaction, user, identifiers);
                helper.CommitTran();
                return result;
            }
        }

        /// <summary>
        /// Imports customisations from the xml string as the authenticated user and returns
        /// ReportCustomisation.Import's string result; the whole import runs under one transaction.
        /// </summary>
        public static string Import(string token, string xml)
        {
            using (PermissionsServiceHelper helper = new PermissionsServiceHelper(token))
            {
                helper.BeginTran();
                User user = new AuthenticatedUser().GetUser(helper.Transaction);
                string result = ReportCustomisation.Import(helper.Transaction, user, xml);
                helper.CommitTran();
                return result;
            }
        }

        #endregion
    }
}
