/*
 * Wraps the external data source web service, plus one rule group read from the rule module
 * service. Each operation follows the facade's usual form: call with the session token; on a
 * session timeout, run FacadeCommon.Login and retry; otherwise report through HandleError and
 * return null, false or nothing. The operations cover reading data sources and their data,
 * updating external product settings, deleting mappings and journals, accepting journals and
 * re-checking all sources. Long-running calls go through a modal ServiceCallForm with Begin/End
 * pairs. Where cancelling is allowed, a Cancel result calls CancelAsync and throws
 * CancelledException, which the surrounding catch blocks rethrow to the caller.
 */
using System;
using System.Data;
using System.Windows.Forms;

using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Facades
{
    public class ExternDataSourceFacade : BaseFacade
    {
        /// <summary>
        /// The groups come from the rule module service, not from the external data source service.
        /// </summary>
        public static RuleGroup[] GetGroups(int moduleId)
        {
            try
            {
                return WebServiceFactory.ASMRuleModule.ReadRuleGroups(UserProfile.Session, moduleId);
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                    return GetGroups(moduleId);
                else
                {
                    string err_str = "There was an error reading groups";
                    ExternDataSourceFacade_ErrorHandler(e, err_str);
                }
            }
            return null;
        }

        private static void ExternDataSourceFacade_ErrorHandler(Exception se, string err_str)
        {
            HandleError("BriveTor.ASM.Facades.ExternDataSourceFacade.cs", err_str, se);
        }

        /// <summary>
        /// Two try blocks are nested. The inner one handles service errors with a retry; the outer
        /// one catches anything else and reports it. On success the result is the service's
        /// DataSet, after a handled inner error an empty DataSet, and after an outer error null.
        /// </summary>
        public static System.Data.DataSet ReadDataData(System.Windows.Forms.Form progress_parent, string sourceID)
        {
            try {
                // Here the second argument is true, and the dialog result is checked for Cancel
                // below.
                using (ASM.Common.Controls.ServiceCallForm progress = new ASM.Common.Controls.ServiceCallForm("Retrieving external data", true)) {
                    try {
                        IAsyncResult aresult = WebServiceFactory.ASMExternDataSource.BeginReadDataDataWithSource(UserProfile.Session, sourceID, new AsyncCallback(progress.ServiceFinished), null);
                        // progress_parent is passed to ShowDialog along with the async result.
                        progress.ShowDialog(progress_parent, aresult);
                        if (progress.DialogResult == DialogResult.Cancel) {
                            WebServiceFactory.ASMExternDataSource.CancelAsync(null);
                            throw new ServiceCallForm.CancelledException();
                        } else {
                            DataSet ds = WebServiceFactory.ASMExternDataSource.EndReadDataDataWithSource(aresult);
                            return ds;
                        }
                    } catch (ServiceCallForm.CancelledException) {
                        throw;
                    } catch (Exception se) {
                        if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                            return ExternDataSourceFacade.ReadDataData(progress_parent, sourceID);
                        else
                        {
                            string err_str = "There was an error re-checking external product setting";
                            ExternDataSourceFacade_ErrorHandler(se, err_str);
                        }
                    }
                }
                // This is reached only after the inner catch has reported a non-timeout error, and
                // it returns an empty DataSet instead of null.
                return new System.Data.DataSet();                
            } catch (ServiceCallForm.CancelledException) {
                // Cancellation passes through the outer catch as well, so it is never reported as
                // a read error.
                throw;
            } catch (Exception se_2) {
                string err_str_2 = "There was an error reading data sources";
                ExternDataSourceFacade_ErrorHandler(se_2, err_str_2);
            }
            return null;
        }

        /// <summary>
        /// Both ids go to the service as given; the parameterless overload below uses ReadAll
        /// instead.
        /// </summary>
        public static ExternDataSource[] ReadDataSource(int data_source_id, int rule_module_id)
        {
            try {
                return WebServiceFactory.ASMExternDataSource.Read(UserProfile.Session, data_source_id, rule_module_id);
            } catch (Exception se) {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    return ExternDataSourceFacade.ReadDataSource(data_source_id, rule_module_id);
                else
                {
                    string err_str = "There was an error reading data sources";
                    ExternDataSourceFacade_ErrorHandler(se, err_str);
                }
            }
            return null;
        }

        public static ExternDataSource[] ReadDataSource()
        {
            try {
                return WebServiceFactory.ASMExternDataSource.ReadAll(UserProfile.Session);
            } catch (Exception se) {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    return ExternDataSourceFacade.ReadDataSource();
                else
                {
                    string err_str = "There was an error reading data sources";
                    ExternDataSourceFacade_ErrorHandler(se, err_str);
                }
            }
            return null;
        }

        /// <summary>
        /// The form is created with false as its second argument, and the dialog result is not
        /// checked, so this method itself never raises CancelledException.
        /// </summary>
        public static bool UpdateExternProdSettingsLongRunningAsync(string[] product_settings, string[] matched_modules, int source_id, string trustlevel, bool ignore_whitespace, bool case_insensitive, bool manufacturer, bool version)
        {
            using (ASM.Common.Controls.ServiceCallForm progress = new ASM.Common.Controls.ServiceCallForm("Updating External data...", false))
            {
                try
                {
                    IAsyncResult aresult = WebServiceFactory.ASMExternDataSource.BeginUpdateExternProdSettings(UserProfile.Session, product_settings, matched_modules, source_id, trustlevel, ignore_whitespace, case_insensitive, manufacturer, version, new AsyncCallback(progress.ServiceFinished), null);
                    progress.ShowDialog(null, aresult);
                    // EndUpdateExternProdSettings returns the service's boolean and surfaces any
                    // service error into the catch blocks below.
                    return WebServiceFactory.ASMExternDataSource.EndUpdateExternProdSettings(aresult);
                }
                catch (ASM.Common.Controls.ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception se)
                {
                    if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                        return WebServiceFactory.ASMExternDataSource.UpdateExternProdSettings(UserProfile.Session, product_settings, matched_modules, source_id, trustlevel, ignore_whitespace, case_insensitive, manufacturer, version);
                    else
                    {
                        string err_str = "There was an error applying external product setting";
                        ExternDataSourceFacade.ExternDataSourceFacade_ErrorHandler(se, err_str);
                        // False is returned only after the error has been reported.
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// This is the synchronous counterpart of the method above; it retries through recursion
        /// and returns false after a reported error.
        /// </summary>
        public static bool UpdateExternProdSettings(string[] product_settings, string[] matched_modules, int source_id, string trustlevel, bool ignore_whitespace, bool case_insensitive, bool manufacturer, bool version)
        {
            try {
                return WebServiceFactory.ASMExternDataSource.UpdateExternProdSettings(UserProfile.Session, product_settings, matched_modules, source_id, trustlevel, ignore_whitespace, case_insensitive, manufacturer, version);
            } catch (Exception se) {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    return ExternDataSourceFacade.UpdateExternProdSettings(product_settings, matched_modules, source_id, trustlevel, ignore_whitespace, case_insensitive, manufacturer, version);
                else
                {
                    string err_str = "There was an error updating eternal product setting";
                    ExternDataSourceFacade_ErrorHandler(se, err_str);
                }
            }
            return false;
        }

        public static bool DeleteSourceMapping(int source_id)
        {
            try
            {
                // The result is the boolean that the service returns.
                return WebServiceFactory.ASMExternDataSource.DeleteSourceMapping(UserProfile.Session, source_id);
            } catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    return ExternDataSourceFacade.DeleteSourceMapping(source_id);
                else
                {
                    string err_str = "There was an error updating eternal product setting";
                    ExternDataSourceFacade_ErrorHandler(se, err_str);
                }
            }
            return false;
        }

        public static bool DeleteJournal(string publisher, int source_id)
        {
            try
            {
                // The publisher text and source id go to the service as they are, and its boolean
                // is returned.
                return WebServiceFactory.ASMExternDataSource.DeleteJournal(UserProfile.Session, publisher, source_id);
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    return ExternDataSourceFacade.DeleteJournal(publisher, source_id);
                else
                {
                    string err_str = "There was an error updating eternal product setting";
                    ExternDataSourceFacade_ErrorHandler(se, err_str);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns nothing, so a reported failure cannot be told apart from success by the caller.
        /// </summary>
        public static void AcceptJournal(int compatibility_comment_id)
        {
            try {
                WebServiceFactory.ASMExternDataSource.AcceptJournal(UserProfile.Session, compatibility_comment_id);
            } catch (Exception se) {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    ExternDataSourceFacade.AcceptJournal(compatibility_comment_id);
                else
                {
                    string err_str = "There was an error accepting external product setting";
                    ExternDataSourceFacade_ErrorHandler(se, err_str);
                }
            }
        }

        /// <summary>
        /// allow_cancel both configures the form and guards the Cancel check after the dialog.
        /// </summary>
        public static void AcceptJournalAsync(int compatibility_comment_id, bool allow_cancel) {
            using (ASM.Common.Controls.ServiceCallForm progress = new ASM.Common.Controls.ServiceCallForm("Applying journal", allow_cancel))
            {
                try {
                    IAsyncResult aresult = WebServiceFactory.ASMExternDataSource.BeginAcceptJournal(UserProfile.Session, compatibility_comment_id, new AsyncCallback(progress.ServiceFinished), null);
                    progress.ShowDialog(null, aresult);
                    // When cancelling is not allowed, a Cancel result is ignored and
                    // EndAcceptJournal still runs.
                    if (allow_cancel && progress.DialogResult == DialogResult.Cancel)
                    {
                        WebServiceFactory.ASMExternDataSource.CancelAsync(null);
                        throw new ServiceCallForm.CancelledException();
                    }

                    // EndAcceptJournal surfaces any service error into the catch blocks below.
                    WebServiceFactory.ASMExternDataSource.EndAcceptJournal(aresult);
                } catch (ServiceCallForm.CancelledException) {
                    throw;
                } catch (Exception se) {
                    if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                        ExternDataSourceFacade.AcceptJournal(compatibility_comment_id);
                    else
                    {
                        string err_str = "There was an error accepting external data";
                        ExternDataSourceFacade_ErrorHandler(se, err_str);
                    }
                }
            }
        }

        /// <summary>
        /// The form title says "Retrieving report"; progress_parent is passed to ShowDialog.
        /// </summary>
        public static void CheckAllDataSourceAsync(System.Windows.Forms.Form progress_parent, bool version, bool manufacturer, bool app_name, bool allow_cancel) {
            using (ASM.Common.Controls.ServiceCallForm progress = new ASM.Common.Controls.ServiceCallForm("Retrieving report", allow_cancel))
            {
                try {
                    IAsyncResult aresult = WebServiceFactory.ASMExternDataSource.BeginCheckAllDataSource(UserProfile.Session, version, manufacturer, app_name, new AsyncCallback(progress.ServiceFinished), null);
                    progress.ShowDialog(progress_parent, aresult);
                    if (allow_cancel && progress.DialogResult == DialogResult.Cancel)
                    {
                        WebServiceFactory.ASMExternDataSource.CancelAsync(null);
                        throw new ServiceCallForm.CancelledException();
                    }

                    WebServiceFactory.ASMExternDataSource.EndCheckAllDataSource(aresult);
                } catch (ServiceCallForm.CancelledException) {
                    throw;
                } catch (Exception se) {
                    if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                        ExternDataSourceFacade.CheckAllDataSourceAsync(progress_parent, version, manufacturer, app_name, allow_cancel);
                    else
                    {
                        string err_str = "There was an error re-checking external product setting";
                        ExternDataSourceFacade_ErrorHandler(se, err_str);
                    }
                }
            }
        }

        /// <summary>
        /// This is the synchronous version, with no progress form; it retries through recursion.
        /// </summary>
        public static void CheckAllDataSource(bool version, bool manufacturer, bool app_name) {
            try {
                WebServiceFactory.ASMExternDataSource.CheckAllDataSource(UserProfile.Session, version, manufacturer, app_name);
            } catch (Exception se) {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    ExternDataSourceFacade.CheckAllDataSource(version, manufacturer, app_name);
                else
                {
                    string err_str = "There was an error re-checking external product setting";
                    ExternDataSourceFacade_ErrorHandler(se, err_str);
                }
            }            
        }
    }
}
