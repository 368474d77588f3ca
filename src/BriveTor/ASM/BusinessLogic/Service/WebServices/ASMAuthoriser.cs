using System;
using System.Collections.Generic;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over AuthoriserAdmin.
    /// </summary>
    [WebService(Namespace = "http://asm-services.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMAuthoriser : WebService
    {
        /// <summary>
        /// Logs the user in; the caller sends the version of its own assembly, which the server's must match.
        /// </summary>
        [WebMethod]
        public Objects.LoginResult Login(string username, string password, string db_identifier, bool ForceLogOff, int major, int minor, int build, int revision)
        {
            // System.Version rejects negative parts with ArgumentOutOfRangeException, which is
            // wrapped and sent back like any other login failure.
            try
            {
                return AuthoriserAdmin.Login(username, password, db_identifier, ForceLogOff, new Version(major, minor, build, revision));
            }
            catch (Exception err)
            {
                // The compiler does not know that wrap_and_throw never returns, so the bare throw
                // below is needed for every path to end. If it does return, the original exception
                // is rethrown with its stack intact.
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void LogOff(string Username, string Token)
        {
            try
            {
                // The same wrapping as Login: any error reaches the client through
                // XMLExceptionWrapper.
                AuthoriserAdmin.LogOff(Username, Token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
