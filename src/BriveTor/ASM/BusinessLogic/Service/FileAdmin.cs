/*
 * Reads a file's contents by id for the caller's token: a permissions helper opens one transaction
 * around the business-logic call, commits it, and the string is returned.
 */
using System.Collections.Generic;using System.Linq;
namespace BriveTor.ASM.BusinessLogic.Service
{
    public static class FileAdmin
    {
        public static string RetrieveContents(string token, int file_id)
        {
            using (PermissionsServiceHelper h = new PermissionsServiceHelper(token))
            {
                h.BeginTran();

                string x = BusinessLogic.FileAdmin.RetrieveContents(h.Transaction, token, file_id);
                h.CommitTran();
                return x;
            }
        }
    }
}
