/*
 * Reads a stored file's contents as text through the file web service. It retries after a session
 * timeout when FacadeCommon.Login succeeds, and otherwise reports the error and returns null.
 */
using System;
using System.Windows.Forms;

using ASMws = BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Facades
{
    public class FileFacade : BaseFacade
    {
        private static void File_ErrorHandler(Exception se)
        {
            HandleError("BriveTor.ASM.Facades.LockFacade.cs", "There was an error while managing the locks", se);
        }

        public static string RetrieveContents(int file_id)
        {
            try
            {
                return WebServiceFactory.AsmFile.RetrieveContents(UserProfile.Session, file_id);
            } catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    return FileFacade.RetrieveContents(file_id);
                else
                    File_ErrorHandler(se);
            }
            // This is reached only after File_ErrorHandler has reported a non-timeout error.
            return null;
        }
    }
}
