using System;
using System.Collections.Generic;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;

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
            try
            {
                // Begin, Upload and End are linked only by token and hash, so every call for one
                // file must send the same hash.
                return FileUpload.Begin(token, hash, description);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.FileUploadSegment Upload(string token, byte[] hash, long offset, byte[] data)
        {
            try
            {
                // The offset is a long, so positions past 2 GB can be addressed.
                return FileUpload.Upload(token, hash, offset, data);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void End(string token, byte[] hash, long size)
        {
            try
            {
                // The total size is given only at End.
                FileUpload.End(token, hash, size);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
