using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic.Service
{
    /// <summary>
    /// Single access point via the service layer to all the required fuctionalies
    /// </summary>
    public static class FingerprintAdmin
    {
        /// <summary>
        /// Read all the Fingerprints
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <returns>A List Fingerprints for All rules</returns>
        public static List<Objects.Fingerprint> ReadAllFingerprints(string token)
        {
            // Every method here follows one shape: a permission helper from the token, one short
            // transaction, the Fingerprint call, then commit. An exception from the call skips the
            // commit.
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                // The list is returned only after the commit succeeds.
                List<Objects.Fingerprint> lst = Fingerprint.GetAllFingerprints(sh.Transaction);
                sh.CommitTran();
                return lst;
            }
        }

        /// <summary>
        /// Get the Fingerprint Override Enable or not
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <returns>The status(enable or not) of Fingerprint Override Enable as bool</returns>
        public static bool GetFingerprintOverrideEnabled(string token)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                // The transaction is begun and committed on sh.Transaction itself, not through the
                // helper's BeginTran and CommitTran used elsewhere in this class.
                sh.Transaction.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                bool bEnabled = Fingerprint.GetFingerprintOverrideEnabled(sh.Transaction);
                sh.Transaction.CommitTran();

                return bEnabled;
            }
        }

        /// <summary>
        /// Sets the fingerprint override enable/disable
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="bEnabled">An input flag representing if override Enable or not</param>
        public static void SetFingerprintOverrideEnabled(string token, bool bEnabled)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                // Same pattern as the getter: the new flag is stored only if the commit is
                // reached.
                sh.Transaction.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                Fingerprint.SetFingerprintOverrideEnabled(sh.Transaction, bEnabled);
                sh.Transaction.CommitTran();
            }
        }

        /// <summary>
        /// Read the  Unresolved Fingerprints
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <returns>A List of fingerprint objects which is unresolved</returns>
        public static List<Objects.Fingerprint> ReadUnresolvedFingerprints(string token)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                List<Objects.Fingerprint> lst = Fingerprint.GetUnresolvedFingerprints(sh.Transaction);
                sh.CommitTran();
                return lst;
            }
        }

        /// <summary>
        /// Reads the possible fingerprint matching the input unresolved fingerprint
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="unresolved_fingerprint">The unresolved fingerprint</param>
        /// <returns>A list of fingerprints which are possible match</returns>
        public static List<Objects.Fingerprint> ReadPossibleFingerprints(string token, Objects.Fingerprint unresolved_fingerprint)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                // The caller's fingerprint object is passed through as it is. No lookup by id
                // happens at this layer.
                List<Objects.Fingerprint> lst = Fingerprint.GetPossibleFingerprints(sh.Transaction, unresolved_fingerprint);
                sh.CommitTran();
                return lst;
            }
        }

        /// <summary>
        /// Resoleve a Fingerprint
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="unresolved_id">input unresolved fingerprint id IN</param>
        /// <param name="existing_id">existing fingerprint id </param>
        public static void ResolveFingerprint(string token, int unresolved_id, int existing_id)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                // Both ids go to a single call inside one transaction.
                Fingerprint.ResolveFingerprint(sh.Transaction, unresolved_id, existing_id);
                sh.CommitTran();
            }
        }

        /// <summary>
        /// Delete the given list of fingerprint
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="fingerprint_ids">A list of fingerprint ids</param>
        /// <returns>Returns a boolean representing the success of the method</returns>
        public static bool Delete(string token, List<int> fingerprint_ids)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                // The commit runs whatever Delete returns, so a false result does not stop it.
                bool bRetVal = Fingerprint.Delete(sh.Transaction, fingerprint_ids);
                sh.CommitTran();
                return bRetVal;
            }
        }

        /// <summary>
        /// Add fingerprints as new exceptions
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="fingerprint_ids">A list of atleast one fingerprint id</param>
        public static void NewApplications(string token, List<int> fingerprint_ids)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                // The whole list is handed to one call in one transaction. Ids are not processed
                // one by one at this layer.
                Fingerprint.NewApplications(sh.Transaction, fingerprint_ids);
                sh.CommitTran();
            }
        }
    }
}
