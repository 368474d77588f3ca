/*
 * Static client-side wrappers that send report, forward-path and reporting-repository requests to
 * the ASMReportExtractor web service. Every call passes the current
 * BaseFacade.UserProfile.Session, except GetDataSet, which takes a token from its caller. Most
 * wrappers recover the same way: when FacadeCommon.ExceptionIsTimeout matches the error and
 * FacadeCommon.Login succeeds, the same method is called again with the same arguments. Otherwise
 * the error goes to WebServiceFactory.handle_service_exception, WebCallErrorHandler or
 * GetReport_ErrorHandler. Long calls use a Begin/End pair with a ServiceCallForm as the completion
 * callback, and where the form is shown as a modal dialog, a Cancel result leads to CancelAsync
 * and a ServiceCallForm.CancelledException. Report methods turn the caller's NameValueCollection
 * into PairOfStringString arguments and take the module id from the default customisation named by
 * its FRMKEY_MODULE_ID entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.Specialized;
using System.Drawing.Imaging;
using System.Diagnostics;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using System.Linq;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Exceptions;
using System.Windows.Forms;
using System.Web.Services.Protocols;
using System.Data;
using BriveTor.ASM.Common.DataSets;


namespace BriveTor.ASM.Facades
{
    /// <summary>
    /// Declares no fields and only static members, so no instance state exists. The only state its
    /// calls share is the session and running-task list reached through BaseFacade.UserProfile.
    /// </summary>
    public class ReportFacade : BaseFacade
    {
        #region Errorhandling

        /// <summary>
        /// Passes se to handle_service_exception and ignores a ReportException thrown from it. Any
        /// other exception thrown there is the one acted on: it is shown as a warning when
        /// displayGui is true and rethrown only when throwException is true. If
        /// handle_service_exception returns normally, nothing more happens here, and each caller in
        /// this class then returns null.
        /// </summary>
        private static void GetReport_ErrorHandler(Exception se, Boolean displayGui = true, Boolean throwException = false)
        {

            try
            {
                // new StackFrame() captures this handler's own frame, so the name passed is the
                // full name of ReportFacade, not of the report method that failed.
                String method_name = new StackFrame().GetMethod().DeclaringType.FullName;
                WebServiceFactory.handle_service_exception(method_name, se);
            }
            catch (ReportException)
            {
                //Its a diplayed exception so do nothing,
                //these are the smaller ones that are not as detrimental
            }
            catch (Exception e)
            {
                if (displayGui)
                {
                    BaseFacade.ShowWarningMessageDialog("There was an error while processing the report", e.Message);

                }
                if (throwException)
                {
                    // Rethrows the exception raised by handle_service_exception, not the original
                    // se.
                    throw;
                }
            }
        }

        #endregion

        #region Forward Path

        /// <summary>
        /// Returns only the Outcome text of the forward-path test output. A timeout followed by a
        /// successful login repeats the call. Any other failure goes to handle_service_exception,
        /// and if that returns without throwing, the method returns null.
        /// </summary>
        public static String TestForwardPath(int? selectionId = null)
        {
            try
            {
                ForwardPathReportOutput retstr = WebServiceFactory.ASMReportExtractor.TestForwardPath(BaseFacade.UserProfile.Session,
                    selectionId);

                // A null response would make this line throw NullReferenceException, which the
                // catch below handles like a service error.
                return retstr.Outcome;
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        return TestForwardPath(selectionId);
                    }
                }
                // As in GetReport_ErrorHandler, the captured frame belongs to this method, so the
                // name passed is the declaring type, not the method.
                String method_name = new StackFrame().GetMethod().DeclaringType.FullName;
                WebServiceFactory.handle_service_exception(method_name, e);
            }
            return null;
        }

        /// <summary>
        /// Starts the repository rebuild asynchronously and blocks in a modal progress dialog until
        /// the dialog closes. Cancel ends in ServiceCallForm.CancelledException. After a timeout
        /// and successful login the rebuild is rerun synchronously. Any other failure is swallowed
        /// and reported only as an empty string.
        /// </summary>
        public static string RegenerateReportingRepository()
        {

            // The second constructor argument is true here, in the position where GetAllRag passes
            // its allow_abort flag.
            using (ServiceCallForm test = new ServiceCallForm("Refreshing report data", true))
            {
                try
                {
                    // Call the async version of the method
                    IAsyncResult result =
                        WebServiceFactory.ASMReportExtractor.BeginRegenerateReportingRepository(
                            BaseFacade.UserProfile.Session,
                             new AsyncCallback(test.ServiceFinished),
                            null);


                    // Blocks while the modal dialog is open. Its DialogResult afterwards is the
                    // only thing that tells a user cancel apart from completion.
                    test.ShowDialog(null, result);

                    if (test.DialogResult == DialogResult.Cancel)
                    {
                        // Asks the proxy to cancel with a null user state, then throws, so
                        // EndRegenerateReportingRepository is never reached for this result.
                        WebServiceFactory.ASMReportExtractor.CancelAsync(null);
                        throw new ServiceCallForm.CancelledException();
                    }


                    return WebServiceFactory.ASMReportExtractor.EndRegenerateReportingRepository(result);
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception e)
                {

                    if (FacadeCommon.ExceptionIsTimeout(e))
                    {
                        if (FacadeCommon.Login())
                        {
                            // The retry uses the synchronous call, so no progress dialog is shown.
                            // Any exception from it propagates out of this catch.
                            return WebServiceFactory.ASMReportExtractor.RegenerateReportingRepository(
                                BaseFacade.UserProfile.Session);
                        }
                    }
                    return "";
                }
            }
        }


        /// <summary>
        /// Rebuilds only for the given rule modules. Begin is called with no callback and no state,
        /// and End follows immediately, so the calling thread blocks until the service replies and
        /// no dialog appears.
        /// </summary>
        public static string RegenerateReportingRepository(int[] ruleModules)
        {
            try
            {
                IAsyncResult result =
                    WebServiceFactory.ASMReportExtractor.BeginRegenerateReportingRepositoryByModules(
                        BaseFacade.UserProfile.Session, ruleModules, null, null);

                return WebServiceFactory.ASMReportExtractor.EndRegenerateReportingRepositoryByModules(result);
            }
            catch (ServiceCallForm.CancelledException)
            {
                throw;
            }
            catch (Exception e)
            {

                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        // Synchronous retry after re-login; an exception from it leaves this catch
                        // unhandled.
                        return WebServiceFactory.ASMReportExtractor.RegenerateReportingRepositoryByModules(
                            BaseFacade.UserProfile.Session, ruleModules);
                    }
                }
                // Non-timeout failures, and timeouts where login fails, are swallowed and reported
                // only as an empty string.
                return "";
            }
        }

        /// <summary>
        /// Returns the service's jagged array unchanged. Unlike TestForwardPath, a non-timeout
        /// failure is rethrown after handle_service_exception, so the error path never yields null.
        /// </summary>
        public static ForwardPathGenericObject[][] RetrieveForwardPathApplications(int? selectionId = null)
        {
            try
            {
                ForwardPathGenericObject[][] result = WebServiceFactory.ASMReportExtractor.RetrieveForwardPathApplications(BaseFacade.UserProfile.Session, selectionId);
                return result;
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        return RetrieveForwardPathApplications(selectionId);
                    }
                }
                String method_name = new StackFrame().GetMethod().DeclaringType.FullName;
                WebServiceFactory.handle_service_exception(method_name, e);
                // A bare throw rethrows e with its original stack trace once
                // handle_service_exception has run.
                throw;
            }
        }

        /// <summary>
        /// Sends the item to the service for checking and returns its compile result as is. Errors
        /// follow the same retry-then-rethrow shape as RetrieveForwardPathApplications.
        /// </summary>
        public static ForwardPathCompileResult VerifyForwardPathLogic(ForwardPathItem fwitem)
        {
            try
            {
                ForwardPathCompileResult resultstr = WebServiceFactory.ASMReportExtractor.VerifyForwardPathLogic(BaseFacade.UserProfile.Session, fwitem);

                return resultstr;
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        return VerifyForwardPathLogic(fwitem);
                    }
                }
                String method_name = new StackFrame().GetMethod().DeclaringType.FullName;
                WebServiceFactory.handle_service_exception(method_name, e);
                throw;
            }
        }

        /// <summary>
        /// Runs the sample forward path through the Begin/End pair behind a progress dialog. Cancel
        /// surfaces as CancelledException. Other non-timeout errors go through
        /// handle_service_exception and are rethrown.
        /// </summary>
        public static ForwardPathSampleApplication[] GenerateSampleForwardPath(int? selectionId = null)
        {
            using (ServiceCallForm test = new ServiceCallForm("Executing Sample Forward Path", true))
            {
                try
                {
                    // With a null owner passed to ShowDialog below, this setting alone places the
                    // dialog at the centre of the screen.
                    test.StartPosition = FormStartPosition.CenterScreen;

                    // Call the async version of the method
                    IAsyncResult result =
                        WebServiceFactory.ASMReportExtractor.BeginGenerateSampleForwardPath(
                            BaseFacade.UserProfile.Session, selectionId, new AsyncCallback(test.ServiceFinished), null);


                    // Blocks until the dialog closes; the Cancel check comes before End is called.
                    test.ShowDialog(null, result);

                    if (test.DialogResult == DialogResult.Cancel)
                    {
                        WebServiceFactory.ASMReportExtractor.CancelAsync(null);
                        throw new ServiceCallForm.CancelledException();
                    }


                    ForwardPathSampleApplication[] sample_result = WebServiceFactory.ASMReportExtractor.EndGenerateSampleForwardPath(result);
                    return sample_result;
                }

                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (FacadeCommon.ExceptionIsTimeout(e))
                    {
                        if (FacadeCommon.Login())
                        {
                            // Restarts the whole method, so the retry opens its own dialog while
                            // this one has not yet been disposed by the enclosing using block.
                            return GenerateSampleForwardPath(selectionId);
                        }
                    }
                    String method_name = new StackFrame().GetMethod().DeclaringType.FullName;
                    WebServiceFactory.handle_service_exception(method_name, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns nothing, so success shows only as the absence of an exception. Because of the
        /// combined condition, a timeout whose re-login fails takes the else branch and is handled
        /// and rethrown like any other error. Errors raised inside the recursive retry propagate
        /// from that call.
        /// </summary>
        public static void CreateNewForwardPathDefinition(ForwardPathItem fwitem)
        {
            try
            {
                WebServiceFactory.ASMReportExtractor.CreateForwardPathLogicDefinition(BaseFacade.UserProfile.Session, fwitem);
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                {
                    CreateNewForwardPathDefinition(fwitem);
                }
                else
                {
                    String method_name = new StackFrame().GetMethod().DeclaringType.FullName;
                    WebServiceFactory.handle_service_exception(method_name, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Copies the service's array into a new list, so callers can add or remove items without
        /// touching the service result. If the service returns null, InsertRange throws
        /// ArgumentNullException, which goes through the catch below like a service error.
        /// </summary>
        public static List<ForwardPathItem> RetrieveForwardPathLogicDefinitons()
        {
            try
            {
                List<ForwardPathItem> temps = new List<ForwardPathItem>();
                temps.InsertRange(0, WebServiceFactory.ASMReportExtractor.RetrieveForwardPathItems(BaseFacade.UserProfile.Session));
                return temps;
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        return RetrieveForwardPathLogicDefinitons();
                    }
                }
                String method_name = new StackFrame().GetMethod().DeclaringType.FullName;
                WebServiceFactory.handle_service_exception(method_name, e);
                throw;
            }
        }

        /// <summary>
        /// Makes two service calls: it fetches the current script properties, then passes them with
        /// the application details to the result call. A timeout retry reruns the whole method, so
        /// the properties are fetched again rather than reused.
        /// </summary>
        public static ForwardPathReportOutput GetForwardPathResult(ForwardPathGenericObject[] appdetails, int? selectionId = null)
        {
            try
            {
                ForwardPathScriptProperties scriptproperties = WebServiceFactory.ASMReportExtractor.GetForwardPathScriptProperties(BaseFacade.UserProfile.Session);
                return WebServiceFactory.ASMReportExtractor.GetForwardPathResult(BaseFacade.UserProfile.Session, appdetails, scriptproperties, selectionId);
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        return GetForwardPathResult(appdetails, selectionId);
                    }
                }
                String method_name = new StackFrame().GetMethod().DeclaringType.FullName;
                WebServiceFactory.handle_service_exception(method_name, e);
                throw;
            }
        }

        /// <summary>
        /// Same shape as CreateNewForwardPathDefinition: one void call, a re-login retry on
        /// timeout, and otherwise handle_service_exception followed by a rethrow.
        /// </summary>
        public static void UpdateSingleForwardPathItem(ForwardPathItem updateditem)
        {
            try
            {
                WebServiceFactory.ASMReportExtractor.UpdateSingleForwardPathItem(BaseFacade.UserProfile.Session, updateditem);
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                {
                    UpdateSingleForwardPathItem(updateditem);
                }
                else
                {
                    String method_name = new StackFrame().GetMethod().DeclaringType.FullName;
                    WebServiceFactory.handle_service_exception(method_name, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Passes selectionId to the service as given, null included, and returns the property
        /// collections unchanged.
        /// </summary>
        public static ForwardPathNodeCollection[] GetForwardPathPropertyItems(int? selectionId = null)
        {
            try
            {
                ForwardPathNodeCollection[] result = WebServiceFactory.ASMReportExtractor.GetForwardPathObjectProperties(BaseFacade.UserProfile.Session, selectionId);
                return result;
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        return GetForwardPathPropertyItems(selectionId);
                    }
                }
                String method_name = new StackFrame().GetMethod().DeclaringType.FullName;
                WebServiceFactory.handle_service_exception(method_name, e);
                throw;
            }
        }

        /// <summary>
        /// After a timeout and re-login, the same item is sent again, so the service receives the
        /// delete request a second time.
        /// </summary>
        public static void DeleteSingleForwardPathItem(ForwardPathItem itemtodelete)
        {
            try
            {
                WebServiceFactory.ASMReportExtractor.DeleteSingleForwardPathItem(BaseFacade.UserProfile.Session, itemtodelete);
            }
            catch (Exception e)
            {

                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                {
                    DeleteSingleForwardPathItem(itemtodelete);
                }
                else
                {
                    String method_name = new StackFrame().GetMethod().DeclaringType.FullName;
                    WebServiceFactory.handle_service_exception(method_name, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Passes the item to the service's SetActiveScript. Error handling matches
        /// DeleteSingleForwardPathItem.
        /// </summary>
        public static void SetActiveForwardPathScript(ForwardPathItem itemtoactivate)
        {
            try
            {
                WebServiceFactory.ASMReportExtractor.SetActiveScript(BaseFacade.UserProfile.Session, itemtoactivate);
            }
            catch (Exception e)
            {

                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                {
                    SetActiveForwardPathScript(itemtoactivate);
                }
                else
                {
                   String method_name = new StackFrame().GetMethod().DeclaringType.FullName;
                   WebServiceFactory.handle_service_exception(method_name, e);
                    throw;
                }
            }
        }

        #endregion

        /// <summary>
        /// Fetches a report as a string through the synchronous Read call, with webOutput fixed to
        /// true. On a non-timeout error it calls GetReport_ErrorHandler with its defaults, so a
        /// warning may be shown and null is returned instead of an exception.
        /// </summary>
        public static string GetReport(List<int> app_ids, NameValueCollection query, int? pre_image_id, int? post_image_id)
        {
            try
            {

                ASMReportExtractor report_extractor = WebServiceFactory.ASMReportExtractor;

                string session = BaseFacade.UserProfile.Session;
                int[] app_ids_array = app_ids.ToArray();
                // GetModuleIdentifier yields null when the query has no FRMKEY_MODULE_ID key, and
                // that null is passed on to GetDefaultCustomisation. If the customisation comes
                // back null, reading Id throws inside the try and is handled below.
                int? moduleId = CustomisationFacade.GetDefaultCustomisation(GetModuleIdentifier(query)).Id;
                Boolean webOutput = true;
                // Each query key becomes one pair. NameValueCollection's indexer joins repeated
                // values with commas, so a query holding a=1 and a=2 sends the single pair (a,
                // "1,2").
                PairOfStringString[] args = (from k in query.AllKeys
                                             select
                                                 new PairOfStringString { first = k, second = query[k] }).ToArray();
                return report_extractor.Read(session, app_ids_array, moduleId, webOutput, args, pre_image_id,
                                             post_image_id);

            }
            catch (Exception err)
            {
                if (FacadeCommon.ExceptionIsTimeout(err))
                {
                    if (FacadeCommon.Login())
                    {
                        return GetReport(app_ids, query, pre_image_id, post_image_id);
                    }
                }

                GetReport_ErrorHandler(err);

                return null;
            }
        }

        /// <summary>
        /// Reads FRMKEY_MODULE_ID from the query; a missing key yields null.
        /// </summary>
        public static String GetModuleIdentifier(NameValueCollection query)
        {
            return query["FRMKEY_MODULE_ID"];
        }

        /// <summary>
        /// Changes the caller's collection in place and returns that same instance. Assigning
        /// through the indexer replaces any existing values for the key, or adds the key when it is
        /// absent.
        /// </summary>
        public static NameValueCollection ReplaceModuleIdentifierInQuery(NameValueCollection query, String new_module)
        {
            query["FRMKEY_MODULE_ID"] = new_module;
            return query;
        }

        /// <summary>
        /// Reads FRMKEY_RESOLUTION. GetActionEffortData sends "quick_start" under this same key.
        /// </summary>
        public static String GetReportIdentifier(NameValueCollection query)
        {
            return query["FRMKEY_RESOLUTION"];
        }

        /// <summary>
        /// Needs to start a new thread and call this form from there.
        /// </summary>
        public static byte[] GetPdfReport(Form progress_parent, List<int> app_ids, NameValueCollection query, int? pre_image_id, int? post_image_id, Boolean displayGui = true, Boolean throwException = false)
        {
            // With displayGui false, the whole call is delegated to GetPdfReportNoUI, which uses
            // the synchronous ReadPdf and opens no dialog.
            if (!displayGui)
            {
                return GetPdfReportNoUI(app_ids, query, pre_image_id, post_image_id, throwException);
            }
            // The second constructor argument is false here, unlike in
            // RegenerateReportingRepository, yet a Cancel result is still checked below.
            using (ServiceCallForm service_form = new ServiceCallForm("Exporting Report", false))
            {
                try
                {
                    // Arguments are built as in GetReport: the default customisation id from
                    // FRMKEY_MODULE_ID and one pair per query key, but with no webOutput flag.
                    var result = WebServiceFactory.ASMReportExtractor.BeginReadPdf(BaseFacade.UserProfile.Session,
                                                                                   app_ids.ToArray(),
                                                                                   CustomisationFacade.GetDefaultCustomisation(GetModuleIdentifier(query)).Id
                                                                                   ,
                                                                                   (from k in query.AllKeys
                                                                                    select
                                                                                        new PairOfStringString
                                                                                        {
                                                                                            first = k,
                                                                                            second = query[k]
                                                                                        }).ToArray(),
                                                                                    pre_image_id,
                                                                                    post_image_id,
                                                                                    new AsyncCallback(
                                                                                        service_form.ServiceFinished),
                                                                                    null);

                    // Owned by progress_parent, so the dialog is modal to that form while the PDF
                    // is produced.
                    service_form.ShowDialog(progress_parent, result);

                    if (service_form.DialogResult == DialogResult.Cancel)
                    {
                        WebServiceFactory.ASMReportExtractor.CancelAsync(null);
                        // This method has no separate catch for this exception, so a cancel
                        // reaches the general catch below and takes the same timeout check and
                        // GetReport_ErrorHandler path as any other error.
                        throw new ServiceCallForm.CancelledException();
                    }

                    Logger.Warning("Done async call to retrieve the reports");

                    return WebServiceFactory.ASMReportExtractor.EndReadPdf(result);

                }
                catch (Exception err)
                {
                    if (FacadeCommon.ExceptionIsTimeout(err))
                    {
                        if (FacadeCommon.Login())
                        {
                            // The retry keeps displayGui and throwException, so it opens a new
                            // progress dialog.
                            return GetPdfReport(progress_parent, app_ids, query, pre_image_id, post_image_id, displayGui, throwException);
                        }
                    }

                    // If handle_service_exception raises anything other than ReportException,
                    // throwException decides whether that exception escapes or null is returned.
                    GetReport_ErrorHandler(err, displayGui, throwException);

                    return null;
                }
            }
        }

        /// <summary>
        /// Synchronous counterpart of GetPdfReport that sends the service the same arguments. The
        /// handler is called with displayGui false, so no warning box appears, and with the default
        /// throwException false, the result on error is null.
        /// </summary>
        public static byte[] GetPdfReportNoUI(List<int> app_ids, NameValueCollection query, int? pre_image_id, int? post_image_id, Boolean throwException = false)
        {

            try
            {
                return WebServiceFactory.ASMReportExtractor.ReadPdf(BaseFacade.UserProfile.Session, app_ids.ToArray(), CustomisationFacade.GetDefaultCustomisation(GetModuleIdentifier(query)).Id, (from k in query.AllKeys
                                                                                                                                                                                                       select
                                                                                                                                                                                                           new PairOfStringString
                                                                                                                                                                                                           {
                                                                                                                                                                                                               first = k,
                                                                                                                                                                                                               second = query[k]
                                                                                                                                                                                                           }).ToArray(), pre_image_id, post_image_id);
            }
            catch (Exception err)
            {
                if (FacadeCommon.ExceptionIsTimeout(err))
                {
                    if (FacadeCommon.Login())
                    {
                        return GetPdfReportNoUI(app_ids, query, pre_image_id, post_image_id, throwException);
                    }
                }

                GetReport_ErrorHandler(err, false, throwException);

                return null;
            }
        }

        /// <summary>
        /// Unlike the other readers here, it takes the session token and a userID from the caller
        /// instead of BaseFacade.UserProfile. report_data starts as an empty DataSet, so a failure
        /// handled by WebCallErrorHandler returns that empty set rather than null. This method
        /// makes no timeout retry.
        /// </summary>
        public static DataSet GetDataSet(string token, List<Int32> sticky_ids, NameValueCollection url, string userID)
        {
            DataSet report_data = new DataSet();
            
            using (ServiceCallForm service_form = new ServiceCallForm("Retrieve DataSet", false))
            {
                int[] sticky_ids_array = sticky_ids.ToArray();

                try
                {
                    Logger.Warning("Entering async call to retrieve the dataset");
                    // End is called straight after Begin, so this thread waits for the service
                    // while ServiceFinished is still registered as the completion callback.
                    IAsyncResult result = WebServiceFactory.ASMReportExtractor.BeginReadDataSet(token,
                                                                           sticky_ids_array,
                                                                           (from k in url.AllKeys
                                                                            select
                                                                                new PairOfStringString
                                                                                {
                                                                                    first = k,
                                                                                    second = url[k]
                                                                                }).ToArray(),
                                                                                    userID,
                                                                           new AsyncCallback(
                                                                                service_form.ServiceFinished), null);
                    Logger.Debug("Displaying progress dialog while we wait for report.");
                    report_data = WebServiceFactory.ASMReportExtractor.EndReadDataSet(result);
                    Logger.Warning("Done async call to retrieve the reports");
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // The message is both logged with the exception and handed to
                    // BaseFacade.HandleError through WebCallErrorHandler.
                    const string errmsg = "There was an error generating report data";
                    Logger.Exception(errmsg, e);
                    WebCallErrorHandler(e, errmsg);
                }
                

                return report_data;
            }
        }

        /// <summary>
        /// Gets the CSV export without showing a dialog: End follows Begin directly and blocks. On
        /// a non-timeout error, GetReport_ErrorHandler runs with displayGui false and
        /// throwException true, so a non-ReportException from handle_service_exception escapes. If
        /// the handler returns instead, the method leaves the using block and returns null.
        /// </summary>
        public static String GetCsvReportNonUi(List<int> app_ids, NameValueCollection query, int? pre_image_id, int? post_image_id)
        {
            using (ServiceCallForm service_form = new ServiceCallForm("Exporting Report", false))
            {
                try
                {

                    Logger.Warning("Entering async call to retrieve the reports");
                    // No ShowDialog follows: the pending result goes straight to EndReadCsv, which
                    // waits for completion.
                    var result = WebServiceFactory.ASMReportExtractor.BeginReadCsv(BaseFacade.UserProfile.Session,
                                                                                   app_ids.ToArray(),
                                                                                   CustomisationFacade.GetDefaultCustomisation(GetModuleIdentifier(query)).Id
                                                                                   ,
                                                                                   (from k in query.AllKeys
                                                                                    select
                                                                                        new PairOfStringString
                                                                                        {
                                                                                            first = k,
                                                                                            second = query[k]
                                                                                        }).ToArray(), pre_image_id,
                                                                                   post_image_id,
                                                                                   new AsyncCallback(
                                                                                       service_form.ServiceFinished),
                                                                                   null);
                    Logger.Debug("Displaying progress dialog while we wait for report.");
                    Logger.Warning("Done async call to retrieve the reports");

                    return WebServiceFactory.ASMReportExtractor.EndReadCsv(result);

                }
                catch (Exception err)
                {
                    if (FacadeCommon.ExceptionIsTimeout(err))
                    {
                        if (FacadeCommon.Login())
                        {
                            return GetCsvReportNonUi(app_ids, query, pre_image_id, post_image_id);
                        }
                    }

                    GetReport_ErrorHandler(err, false, true);
                }
            }
            return null;
        }

        /// <summary>
        /// Dialog-backed CSV export, like GetPdfReport, except that CancelledException is rethrown
        /// directly and other errors are logged and passed to WebCallErrorHandler instead of
        /// GetReport_ErrorHandler. After such an error, null is returned.
        /// </summary>
        public static String GetCsvReport(Form progress_parent, List<int> app_ids, NameValueCollection query, int? pre_image_id, int? post_image_id)
        {

            using (ServiceCallForm service_form = new ServiceCallForm("Exporting Report", false))
            {
                try
                {

                    Logger.Warning("Entering async call to retrieve the reports");
                    // Arguments are built as in GetReport: the default customisation id from
                    // FRMKEY_MODULE_ID and one pair per query key.
                    var result = WebServiceFactory.ASMReportExtractor.BeginReadCsv(BaseFacade.UserProfile.Session,
                                                                                   app_ids.ToArray(),
                                                                                   CustomisationFacade.GetDefaultCustomisation(GetModuleIdentifier(query)).Id
                                                                                          ,
                                                                                   (from k in query.AllKeys
                                                                                    select
                                                                                        new PairOfStringString
                                                                                        {
                                                                                            first = k,
                                                                                            second = query[k]
                                                                                        }).ToArray(), pre_image_id,
                                                                                   post_image_id,
                                                                                   new AsyncCallback(
                                                                                       service_form.ServiceFinished),
                                                                                   null);
                    Logger.Debug("Displaying progress dialog while we wait for report.");

                    service_form.ShowDialog(progress_parent, result);

                    if (service_form.DialogResult == DialogResult.Cancel)
                    {
                        WebServiceFactory.ASMReportExtractor.CancelAsync(null);
                        throw new ServiceCallForm.CancelledException();
                    }
                    Logger.Warning("Done async call to retrieve the reports");

                    return WebServiceFactory.ASMReportExtractor.EndReadCsv(result);

                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (FacadeCommon.ExceptionIsTimeout(e))
                    {
                        if (FacadeCommon.Login())
                        {
                            return GetCsvReport(progress_parent, app_ids, query, pre_image_id, post_image_id);
                        }
                    }
                    const string errmsg = "There was an error generating report data";
                    Logger.Exception(errmsg, e);
                    WebCallErrorHandler(e, errmsg);
                }
            }
            return null;
        }

        /// <summary>
        /// Sends errors to BaseFacade.HandleError with this file's fixed name as the source label,
        /// so every caller in this class reports under the same name.
        /// </summary>
        private static void WebCallErrorHandler(Exception se, string errmsg)
        {
            BaseFacade.HandleError("BriveTor.ASM.Facades.ReportFacade.cs", errmsg, se);
        }

        /// <summary>
        /// Passes a single module, an empty application array and forceReanalysis false to
        /// GenerateReportData. What the empty array selects is decided by the service.
        /// </summary>
        public static int? GenerateReportDataForAllApplications(int moduleId)
        {
            return GenerateReportData(new [] { moduleId }, new int[0], false);
        }
        
        /// <summary>
        /// Wraps the one module id in an array and copies the application list to an array.
        /// </summary>
        public static int? GenerateReportDataForApplications(int moduleId, List<int> applicationId)
        {
            return GenerateReportData(new[] { moduleId }, applicationId.ToArray(), false);
        }
        
        public static int? GenerateAllReportDataForApplications(int[] moduleIds, List<int> applicationId)
        {
            return GenerateReportData(moduleIds, applicationId.ToArray(), false);
        }

        /// <summary>
        /// Starts report generation on the service and records the returned task id in
        /// BaseFacade.UserProfile.Data.RunningTasksInt before returning it. Here the fourth service
        /// argument is false and the guid list null; GenerateReportDataUsingGuids passes true,
        /// guids and null ids instead. On a handled error, null is returned and nothing is
        /// recorded.
        /// </summary>
        public static int? GenerateReportData(int[] modulesId, int[] applicationsId, bool forceReanalysis)
        {
            try
            {
                int task_id = WebServiceFactory.ASMReportExtractor.GenerateReport(BaseFacade.UserProfile.Session,
                    modulesId, applicationsId, false, null, forceReanalysis);
                // Recorded only after the call succeeds, so a failed attempt followed by a
                // successful retry adds the id once, from the attempt that worked.
                BaseFacade.UserProfile.Data.RunningTasksInt.Add(task_id);
                return task_id;
            }
            catch(Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        return GenerateReportData(modulesId, applicationsId, forceReanalysis);
                    }
                }
                const string errmsg = "There was an error generating report data";
                WebCallErrorHandler(e, errmsg);
            }
            return null;
        }

        /// <summary>
        /// Same as GenerateReportData, but targets are given as guid strings: the application ids
        /// are null and the flag is true.
        /// </summary>
        public static int? GenerateReportDataUsingGuids(int[] modulesId, string[] guid_identifiers, bool forceReanalysis)
        {
            try
            {
                int task_id = WebServiceFactory.ASMReportExtractor.GenerateReport(BaseFacade.UserProfile.Session,
                    modulesId, null, true, guid_identifiers, forceReanalysis);
                BaseFacade.UserProfile.Data.RunningTasksInt.Add(task_id);
                return task_id;
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        return GenerateReportDataUsingGuids(modulesId, guid_identifiers, forceReanalysis);
                    }
                }
                const string errmsg = "There was an error generating report data";
                WebCallErrorHandler(e, errmsg);
            }
            return null;
        }

        /// <summary>
        /// Returns the new task id without adding it to RunningTasksInt; GenerateReportDataForTasks
        /// adds ids when it starts the tasks.
        /// </summary>
        public static int? AddGenerateReportDataTask(int[] modulesId, int[] applicationsId)
        {
            try
            {
                int task_id = WebServiceFactory.ASMReportExtractor.AddGenerateReportTask(BaseFacade.UserProfile.Session,
                    modulesId, applicationsId, false, null);
                return task_id;
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        return AddGenerateReportDataTask(modulesId, applicationsId);
                    }
                }
                const string errmsg = "There was an error adding report data task";
                WebCallErrorHandler(e, errmsg);
            }
            return null;
        }

        public static int? AddGenerateReportDataTaskUsingGuids(int[] modulesId, string[] guid_identifiers)
        {
            try
            {
                int task_id = WebServiceFactory.ASMReportExtractor.AddGenerateReportTask(BaseFacade.UserProfile.Session,
                    modulesId, null, true, guid_identifiers);
                return task_id;
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        return AddGenerateReportDataTaskUsingGuids(modulesId, guid_identifiers);
                    }
                }
                const string errmsg = "There was an error adding report data task";
                WebCallErrorHandler(e, errmsg);
            }
            return null;
        }

        /// <summary>
        /// Starts generation for existing tasks, then adds each id to RunningTasksInt only after
        /// the service call returns. On a timeout retry, the recursive call does the adding, and
        /// the explicit return skips the error handler.
        /// </summary>
        public static void GenerateReportDataForTasks(List<int> taskIds, bool forceReanalysis)
        {
            try
            {
                WebServiceFactory.ASMReportExtractor.GenerateReportsForTasks(BaseFacade.UserProfile.Session, taskIds.ToArray(), forceReanalysis);
                taskIds.ForEach(t => BaseFacade.UserProfile.Data.RunningTasksInt.Add(t));
            }
            catch(Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        GenerateReportDataForTasks(taskIds, forceReanalysis);
                        return;
                    }
                }
                const string errmsg = "There was an error generating report data";
                WebCallErrorHandler(e, errmsg);
            }
        }

        #region Pie
        /// <summary>
        /// Forwards unchanged to GetAllRag.
        /// </summary>
        public static ApplicationReportRAGS GetAllRAGforApps(Form parent, int[] application_ids, int moduleId, out bool customised, BaseFacade.OptionsEnum options)
        {
            return GetAllRag(parent, application_ids, moduleId, out customised, options);
        }

        /// <summary>
        /// Reads RAG status for the applications under one module. WithGui in options shows the
        /// progress dialog owned by parent. AllowCancel is passed to the form and is also required
        /// for a Cancel result to end the call. Without WithGui, End blocks the calling thread with
        /// no dialog. Every handled error ends in a null return.
        /// </summary>
        public static ApplicationReportRAGS GetAllRag(Form parent, int[] applicationIds, int moduleId, out bool customised,
            BaseFacade.OptionsEnum options)
        {
            // Example: options with AllowCancel set but WithGui clear give allow_abort true, yet
            // no dialog is shown, so no cancel can occur.
            var allow_abort = (options&OptionsEnum.AllowCancel) != 0;
            using (ServiceCallForm sw = new ServiceCallForm("Retrieving Application RAG status for Pie Charts", allow_abort))
            {
                // Set before anything can throw, because an out parameter must be assigned on
                // every path, including the null return at the end. EndGetAllRAGforApps overwrites
                // it on success.
                customised = false;
                try
                {
                    IAsyncResult result = WebServiceFactory.ASMReportExtractor.BeginGetAllRAGforApps(
                        BaseFacade.UserProfile.Session, applicationIds, moduleId,
                         new AsyncCallback(sw.ServiceFinished), null);
                    if ((options & OptionsEnum.WithGui) != 0)
                    {
                        sw.ShowDialog(parent, result);
                        if (allow_abort && sw.DialogResult == DialogResult.Cancel)
                        {
                            WebServiceFactory.ASMReportExtractor.CancelAsync(null);
                            throw new ServiceCallForm.CancelledException();
                        }
                    }


                    // EndGetAllRAGforApps fills customised through its own out parameter.
                    return WebServiceFactory.ASMReportExtractor.EndGetAllRAGforApps(result, out customised);
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // Errors whose message contains this socket buffer text are dropped with no
                    // retry and no logging; the method then returns null.
                    if (!e.Message.Contains(
                        "An operation on a socket could not be performed because the system lacked sufficient buffer space"))
                    {
                        if (FacadeCommon.ExceptionIsTimeout(e))
                        {
                            if (FacadeCommon.Login())
                            {
                                return GetAllRag(parent, applicationIds, moduleId, out customised, options);
                            }
                        }
                        string emsg = "There were errors retrieving application's RAG status for pie chart generation";
                        // Writes a warning to the Windows event log under the source "BriveTor"
                        // instead of showing a dialog; the exception's own details are not
                        // included.
                        EventLog.WriteEntry("BriveTor", emsg, EventLogEntryType.Warning);
                    }
                }
                return null;
            }
        }
        #endregion

        #region Action/Effort Distribution Data

        /// <summary>
        /// Builds a two-entry query holding the module identifier and the fixed resolution
        /// "quick_start", and also sends the identifier as a separate argument. There is no
        /// try/catch, so service errors, timeouts included, reach the caller directly.
        /// </summary>
        public static ActionEffortData GetActionEffortData(List<Int32> app_sids, string moduleidentifier)
        {
            var quick = new[] 
                {
                    new PairOfStringString {first = "FRMKEY_MODULE_ID", second = moduleidentifier},
                    new PairOfStringString {first = "FRMKEY_RESOLUTION", second = "quick_start"}
                };
            return WebServiceFactory.ASMReportExtractor.GetActionEffortData(BaseFacade.UserProfile.Session, app_sids.ToArray(), null, quick, null, moduleidentifier);
        }

        public static List<string> GetByErrorReportData(string moduleidentifier)
        {
            return new List<string>();
        }

        #endregion

        /// <summary>
        /// Only SoapException is handled. XMLExceptionWrapper.unwrap_and_throw gets the first
        /// chance to raise its own exception, and if it returns, the bare throw rethrows the SOAP
        /// error. There is no timeout retry, and other exception types pass through.
        /// </summary>
        public static ApplicationRags[] GetModuleActionRAGforAppsFromRepository(Form parent, int moduleId, int[] applicationIds )
        {
            try
            {
                return WebServiceFactory.ASMReportExtractor.GetModuleRAGforAppsFromReportingRepository(BaseFacade.UserProfile.Session, moduleId, applicationIds);
            }
            catch (SoapException e)
            {
                XMLExceptionWrapper.unwrap_and_throw(e);
                throw;
            }
        }

        /// <summary>
        /// Recomputes reporting data for the affected applications behind a progress dialog. After
        /// a timeout and successful login it reruns the synchronous call and returns; other errors
        /// go to WebCallErrorHandler.
        /// </summary>
        public static void RefreshReportingRepositoryDueToApplicationChange(List<int> affectedAppids, Boolean use_gui)
        {
            using (ServiceCallForm sw = new ServiceCallForm("Calculating collection changes on reporting data", false))
            {
                try
                {
                    IAsyncResult result =
                        WebServiceFactory.ASMReportExtractor.BeginRefreshReportingRepositoryDueToApplicationChange(
                            BaseFacade.UserProfile.Session,
                            affectedAppids.ToArray(), new AsyncCallback(sw.ServiceFinished), null);

                    // Shown with a null owner.
                    sw.ShowDialog(null, result);

                    if (sw.DialogResult == DialogResult.Cancel)
                    {
                        WebServiceFactory.ASMReportExtractor.CancelAsync(null);
                        throw new ServiceCallForm.CancelledException();
                    }

                    WebServiceFactory.ASMReportExtractor.EndRefreshReportingRepositoryDueToApplicationChange(result);
                }
                catch (ServiceCallForm.CancelledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (FacadeCommon.ExceptionIsTimeout(e))
                    {
                        if (FacadeCommon.Login())
                        {
                            // Synchronous rerun after re-login. Unlike the first attempt, it shows
                            // no dialog and cannot be cancelled from one.
                            WebServiceFactory.ASMReportExtractor.RefreshReportingRepositoryDueToApplicationChange(
                                BaseFacade.UserProfile.Session,
                                affectedAppids.ToArray());
                            return;
                        }
                    }
                    WebCallErrorHandler(e, "There was an error refreshing reporting data");
                }
            }
        }
        
        /// <summary>
        /// This method takes imageId before preImageId, but the service call receives preImageId
        /// first. On a handled error an empty array is returned, so callers can iterate without a
        /// null check.
        /// </summary>
        public static ApplicationAnalyseResults[] GetApplicationsAnalyseResults(int[] appIds, string moduleId, int? imageId, int? preImageId)
        {
            try
            {
                return WebServiceFactory.ASMReportExtractor.GetApplicationAnalyseResults(BaseFacade.UserProfile.Session, appIds, moduleId, preImageId, imageId);
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        return GetApplicationsAnalyseResults(appIds, moduleId, imageId, preImageId);
                    }
                }
                const string errmsg = "There was an error generating report data";
                WebCallErrorHandler(e, errmsg);
            }
            return new ApplicationAnalyseResults[0];
        }

        /// <summary>
        /// Swaps imageId and preImageId for the service call as GetApplicationsAnalyseResults does.
        /// On error it returns a new default Rags1 rather than null.
        /// </summary>
        public static Rags1 TotalRags(string moduleId, int? imageId, int? preImageId)
        {
            try
            {
                return WebServiceFactory.ASMReportExtractor.TotalRags(BaseFacade.UserProfile.Session, moduleId, preImageId, imageId);
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        return TotalRags(moduleId, imageId, preImageId);
                    }
                }
                const string errmsg = "There was an error generating report data";
                WebCallErrorHandler(e, errmsg);
            }
            return new Rags1();
        }

        /// <summary>
        /// Same argument order swap and error path as GetApplicationsAnalyseResults, returning an
        /// empty ApplicationAction array on error.
        /// </summary>
        public static ApplicationAction[] GetActionForApps(int[] appIds, string moduleId, int? imageId, int? preImageId)
        {
            try
            {
                return WebServiceFactory.ASMReportExtractor.GetActionForApps(BaseFacade.UserProfile.Session, appIds, moduleId, preImageId, imageId);
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e))
                {
                    if (FacadeCommon.Login())
                    {
                        return GetActionForApps(appIds, moduleId, imageId, preImageId);
                    }
                }
                const string errmsg = "There was an error generating report data";
                WebCallErrorHandler(e, errmsg);
            }
            return new ApplicationAction[0];
        }

    }
}
