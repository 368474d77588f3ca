/*
 * Holds the outcome of a login attempt: a message, a success flag and any exception raised.
 */
using System;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class LoginResult
    {
        public string Message;
        public bool Success;
        public Exception Exception;

        public LoginResult(string message, bool success, Exception ex)
        {
            Message = message;
            Success = success;
            Exception = ex;
        }
    }
}
