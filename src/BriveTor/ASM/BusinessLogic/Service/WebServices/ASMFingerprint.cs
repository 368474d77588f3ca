using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;
using System.Xml.Serialization;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over FingerprintAdmin.
    /// </summary>
    [WebService(Namespace = "http://services.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMFingerprint : WebService
    {
        [WebMethod]
        public List<Objects.Fingerprint> ReadAllFingerprints(string token)
        {
            try
            {
                // Returns every fingerprint for the token, resolved or not.
                return FingerprintAdmin.ReadAllFingerprints(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool GetFingerprintOverrideEnabled(string token)
        {
            try
            {
                // Reads the global override switch that SetFingerprintOverrideEnabled changes.
                return FingerprintAdmin.GetFingerprintOverrideEnabled(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void SetFingerprintOverrideEnabled(string token, bool bEnabled)
        {
            try
            {
                // The switch is shared by all users of the database, not kept per session.
                FingerprintAdmin.SetFingerprintOverrideEnabled(token, bEnabled);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Fingerprint> ReadUnresolvedFingerprints(string token)
        {
            try
            {
                // Lists only the fingerprints still waiting to be resolved.
                return FingerprintAdmin.ReadUnresolvedFingerprints(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Fingerprint> ReadPossibleFingerprints(string token, Objects.Fingerprint matched_application)
        {
            try
            {
                // matched_application is the fingerprint to find candidates for; each one returned
                // can serve as existing_id in ResolveFingerprint.
                return FingerprintAdmin.ReadPossibleFingerprints(token, matched_application);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void ResolveFingerprint(string token, int unresolved_id, int existing_id)
        {
            try
            {
                // Resolves unresolved_id onto the fingerprint existing_id, which must already
                // exist.
                FingerprintAdmin.ResolveFingerprint(token, unresolved_id, existing_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool Delete(string token, List<int> fingerprint_ids)
        {
            try
            {
                // The bool from FingerprintAdmin is returned as is; an exception goes back as a
                // SOAP fault, not as false.
                return FingerprintAdmin.Delete(token, fingerprint_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void NewApplications(string token, List<int> fingerprint_ids)
        {
            try
            {
                // Creates new applications from the listed fingerprints in a single call.
                FingerprintAdmin.NewApplications(token, fingerprint_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
