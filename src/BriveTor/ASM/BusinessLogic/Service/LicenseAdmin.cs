/*
 * Exposes licensing operations to callers that hold a token. Each method opens a helper for the
 * token, starts a transaction, delegates to Licensing or the report extractor, then commits and
 * returns the result. If the delegated call throws, the commit is skipped and only the helper's
 * disposal runs. Use differs by opening a long transaction and resolving the current user first.
 * Entitlements differs by opening a TokenServiceHelper instead of a PermissionsServiceHelper.
 */
using System.Collections.Generic;using System.Linq;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic.Service
{
    public static class LicenseAdmin
    {
        public static string Read(string token)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran();

                string x = Licensing.Read(h.Transaction);
                h.CommitTran();
                return x;
            }
        }

        public static List<BriveTor.ASM.Common.BusinessLogic.Use> Use(string token, List<BriveTor.ASM.Common.BusinessLogic.Use> uses_in)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                // (need a long transaction since for a repo regen)
                h.BeginLongTran();
                // The user is resolved through the same transaction that the update then uses.
                // Licensing receives both the incoming uses and that user, and the list it returns
                // goes back to the caller as is.
                User u = new AuthenticatedUser().GetUser(h.Transaction);
                
                List<BriveTor.ASM.Common.BusinessLogic.Use> x = Licensing.UseAndUpdateReportingRepository(h.Transaction, uses_in, u);
                h.CommitTran();
                return x;
            }
        }

        public static List<BriveTor.ASM.Common.BusinessLogic.Use> ReadUses(string token, ref string last_hash)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran();
                // last_hash is passed by reference straight through, so whatever value Licensing
                // assigns to it is what the caller sees after this method returns.
                List<BriveTor.ASM.Common.BusinessLogic.Use> x = Licensing.ReadUses(h.Transaction, ref last_hash);
                h.CommitTran();
                return x;
            }
        }

        public static void RationalUnlock(string token)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                // If the token does not have admin rights then an exception will be thrown.

                Licensing.RationalUnlock(h.Transaction);
                // The helper itself, not its Transaction, goes to the repository regeneration,
                // with null as the second argument; the one commit comes after both the unlock and
                // the regeneration.
                BusinessLogic.ReportExtractor.RegenerateReportingRepository(h, null);
                h.CommitTran();
            }
        }

        public static bool HasEntitlement(string token, string module)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                // If the token does not have admin rights then an exception will be thrown.
                h.BeginTran();
                bool x = Licensing.HasUnexpiredEntitlement(h.Transaction, module);
                h.CommitTran();
                return x;
            }
        }

        public static List<LicenseEntitlement> Entitlements(string token)
        {
            using (TokenServiceHelper h = new TokenServiceHelper(token))
            {
                h.BeginTran();
                List<LicenseEntitlement> x = Licensing.Entitlements(h.Transaction);
                h.CommitTran();
                return x;
            }
        }
    }
}
