using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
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
            return FingerprintAdmin.ReadAllFingerprints(token);
        }

        [WebMethod]
        public bool GetFingerprintOverrideEnabled(string token)
        {
            return FingerprintAdmin.GetFingerprintOverrideEnabled(token);
        }

        [WebMethod]
        public void SetFingerprintOverrideEnabled(string token, bool bEnabled)
        {
            FingerprintAdmin.SetFingerprintOverrideEnabled(token, bEnabled);
        }

        [WebMethod]
        public List<Objects.Fingerprint> ReadUnresolvedFingerprints(string token)
        {
            return FingerprintAdmin.ReadUnresolvedFingerprints(token);
        }

        [WebMethod]
        public List<Objects.Fingerprint> ReadPossibleFingerprints(string token, Objects.Fingerprint matched_application)
        {
            return FingerprintAdmin.ReadPossibleFingerprints(token, matched_application);
        }

        [WebMethod]
        public void ResolveFingerprint(string token, int unresolved_id, int existing_id)
        {
            FingerprintAdmin.ResolveFingerprint(token, unresolved_id, existing_id);
        }

        [WebMethod]
        public bool Delete(string token, List<int> fingerprint_ids)
        {
            return FingerprintAdmin.Delete(token, fingerprint_ids);
        }

        [WebMethod]
        public void NewApplications(string token, List<int> fingerprint_ids)
        {
            FingerprintAdmin.NewApplications(token, fingerprint_ids);
        }
    }
}
