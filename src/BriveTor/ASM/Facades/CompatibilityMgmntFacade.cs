/*
 * Reads, creates, updates and deletes application compatibility records through the compatibility
 * management web service. Three of the four calls run asynchronously behind a modal
 * ServiceCallForm: Begin... is started with the form's ServiceFinished as its callback, ShowDialog
 * shows the form, and End... then returns the result. A failure that is a session timeout triggers
 * FacadeCommon.Login and a recursive retry with the same arguments. Any other failure goes to
 * HandleError through a shared helper, and the method returns null or false.
 */
using System;
using System.Windows.Forms;

using BriveTor.ASM.Common.Controls;
using ASMws = BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Facades
{
    public class CompatibilityMgmntFacade : BaseFacade
    {
        public static ASMws.ApplicationCompatibility[] GetCompatibilityRuleModule(int? ruleModuleId, int? applicationId)
        {
            // The false second argument fills the same slot that AcceptJournalAsync fills with its
            // allow_cancel flag, and no Cancel result is checked after the dialog.
            using (ASM.Common.Controls.ServiceCallForm progress = new ASM.Common.Controls.ServiceCallForm("Reading compatibility data.", false))
            {
                try {

                    // The AsyncCallback tells the progress form when the service call ends; the
                    // state object is null because nothing reads it.
                    IAsyncResult aresult = WebServiceFactory.ASMCompatibilityManagement.BeginRead(UserProfile.Session, ruleModuleId, applicationId, new AsyncCallback(progress.ServiceFinished), null);
                    progress.ShowDialog(null, aresult);
                    // EndRead runs only after the dialog returns, and it surfaces any service
                    // error into the catch below.
                    return WebServiceFactory.ASMCompatibilityManagement.EndRead(aresult);
                } catch(Exception se) {
                    // The retry happens inside the using block, so it opens a second progress form
                    // while the first one is not yet disposed.
                    if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                        return GetCompatibilityRuleModule(ruleModuleId, applicationId);
                    else
                    {
                        string err_str = "There were errors reading compatibility data";
                        CompatibilityMgmntFacade_ErrorHandler(se, err_str);
                    }
                }
                // This is reached only after a non-timeout error has been reported.
                return null;
            }
        }

        /// <summary>
        /// Passes this facade's file name to HandleError, so every error in the class is reported
        /// under the same source.
        /// </summary>
        private static void CompatibilityMgmntFacade_ErrorHandler(Exception se, string err_str)
        {
            HandleError("BriveTor.ASM.Facades.CompatibilityMgmntFacade.cs", err_str, se);
        }

        public static ASMws.ApplicationCompatibility[] CreateCompatibilityRuleModule(int[] rule_module_id_list, int applicationId, ASMws.ApplicationCompatibilityComment status)
        {
            using (ASM.Common.Controls.ServiceCallForm progress = new ASM.Common.Controls.ServiceCallForm("Saving compatibility data.", false))
            {
                try {
                    // The id list and the comment status are sent in one call; the service returns
                    // the compatibility records that result.
                    IAsyncResult aresult = WebServiceFactory.ASMCompatibilityManagement.BeginCreate(UserProfile.Session, rule_module_id_list, applicationId, status, new AsyncCallback(progress.ServiceFinished), null);
                    progress.ShowDialog(null, aresult);
                    return WebServiceFactory.ASMCompatibilityManagement.EndCreate(aresult);
                } catch(Exception se) {
                    if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                        return CreateCompatibilityRuleModule(rule_module_id_list, applicationId, status);
                    else
                    {
                        string err_str = "There were errors saving compatibility data";
                        CompatibilityMgmntFacade_ErrorHandler(se, err_str);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// This call is synchronous and shows no progress form. A return of true means SetStatus
        /// completed without throwing.
        /// </summary>
        public static bool UpdateCompatibilityRuleModule(int ruleModuleId, int compatibilityId, ASMws.ApplicationCompatibilityComment status)
        {
            try {
                WebServiceFactory.ASMCompatibilityManagement.SetStatus(UserProfile.Session, compatibilityId, status);
                return true;
            } catch (Exception se) {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    return UpdateCompatibilityRuleModule(ruleModuleId, compatibilityId, status);
                else
                {
                    string err_str = "There were errors updating compatibility data";
                    CompatibilityMgmntFacade_ErrorHandler(se, err_str);
                }
                return false;
            }
        }

        /// <summary>
        /// A return of true means EndDeleteStatus completed without throwing; on a non-timeout
        /// error the method returns false.
        /// </summary>
        public static bool DeleteCompatibilityRuleModule(int compatibilityId, int statusId)
        {
            using (ASM.Common.Controls.ServiceCallForm progress = new ASM.Common.Controls.ServiceCallForm("Updating reporting data.", false))
            {
                try {
                    IAsyncResult aresult = WebServiceFactory.ASMCompatibilityManagement.BeginDeleteStatus(UserProfile.Session, compatibilityId, statusId, new AsyncCallback(progress.ServiceFinished), null);
                    progress.ShowDialog(null, aresult);
                    WebServiceFactory.ASMCompatibilityManagement.EndDeleteStatus(aresult);
                    return true;
                } catch (Exception se) {
                    if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                        return DeleteCompatibilityRuleModule(compatibilityId, statusId);
                    else
                    {
                        string err_str = "There were errors deleting compatibility data";
                        CompatibilityMgmntFacade_ErrorHandler(se, err_str);
                    }
                }
                return false;
            }
        }
    }
}
