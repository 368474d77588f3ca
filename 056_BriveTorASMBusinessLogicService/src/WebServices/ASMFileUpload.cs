using System;
using System.Collections.Generic;
using System.Web.Services;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over FileUpload.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMFileUpload : WebService
    {
        [WebMethod]
        public Objects.FileUploadSegment Begin(string token, byte[] hash, string description)
        {
            return FileUpload.Begin(token, hash, description);
        }

        [WebMethod]
        public Objects.FileUploadSegment Upload(string token, byte[] hash, long offset, byte[] data)
        {
            return FileUpload.Upload(token, hash, offset, data);
        }

        [WebMethod]
        public void End(string token, byte[] hash, long size)
        {
            FileUpload.End(token, hash, size);
        }
    }
}
