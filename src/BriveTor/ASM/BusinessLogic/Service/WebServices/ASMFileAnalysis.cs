using System;
using System.Collections.Generic;
using System.Web.Services;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using System.Xml;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over FileAnalysisAdmin.
    /// </summary>
    [WebService(Namespace = "http://brivetor.com/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMFileAnalysis : WebService
    {
        [WebMethod]
        public XmlNode GetSPAConfiguration(string token)
        {
            try
            {
                // Returns the root element rather than the XmlDocument, so the configuration is
                // embedded in the SOAP body as XML.
                return FileAnalysisAdmin.GetSPAConfiguration(token).DocumentElement;
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int LoadZipped2(string token, BriveTor.ASM.Common.XmlBinaryChunkerIn gzipped_file_data, bool is_os_snap)
        {
            try
            {
                using (System.IO.MemoryStream file_data = new System.IO.MemoryStream())
                {
                    // The whole decompressed file is held in memory before Load sees any of it.
                    Compression.Decompress(gzipped_file_data.Stream, file_data);
                    // Decompress leaves the position at the end of the stream; without this rewind
                    // Load would read nothing.
                    file_data.Position = 0;
                    // The stream is disposed when Load returns, so Load must finish with it before
                    // then.
                    return FileAnalysisAdmin.Load(token, file_data, is_os_snap);
                }
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int LoadRunTimeAnalysis(string token, string guididentifier, byte[] gzipped_file_data)
        {
            try
            {
                // Unlike LoadZipped2, the bytes are passed on still compressed.
                return FileAnalysisAdmin.LoadRunTimeAnalysis(token, guididentifier, gzipped_file_data);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int LoadSecurityData(string token, string guididentifier, string identifier, byte[] gzipped_file_data)
        {
            try
            {
                // Passes the bytes on still compressed, as LoadRunTimeAnalysis does.
                return FileAnalysisAdmin.LoadSecurityData(token, guididentifier, identifier, gzipped_file_data);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
