/*
 * Manages report customisations through the report customisation web service: creating, reading,
 * updating, deleting, exporting and importing them, and finding or creating a per-module default
 * profile. CreateOrUpdateReportCustomisation asks the service for an existing match, then either
 * creates a new record or copies the existing Id onto the input and updates it. GetCustomisation
 * reads customisations, matches on name plus module id, and falls back to creating a default
 * profile. Create, Read, Update, Delete, Export and Import retry after a timeout when
 * FacadeCommon.Login succeeds, and otherwise report through HandleError and return null, false or
 * an empty string.
 */
using System;
using System.Windows.Forms;

using ASMws = BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Facades
{
    public class CustomisationFacade : BaseFacade
    {
        /// <summary>
        /// Both Retreive calls sit outside any try block, so their errors, timeouts included, reach
        /// the caller; only the create and update steps get the retry handling.
        /// </summary>
        public static BriveTor.ASM.Common.WebServices.ReportCustomisation CreateOrUpdateReportCustomisation(BriveTor.ASM.Common.WebServices.ReportCustomisation customisation)
        {
            // The service decides whether a match exists from the whole customisation object
            // passed in.
            BriveTor.ASM.Common.WebServices.ReportCustomisation existing = WebServiceFactory.ASMReportCustomisation.Retreive(UserProfile.Session, customisation);
            if (existing == null)
            {
                // create
                return CreateReportCustomisation(customisation);
            }
            else {
                // update
                customisation.Id = existing.Id;
                // The input now carries the stored record's Id, so the update targets that record.
                // The update runs behind a progress form, its boolean result is not checked, and
                // the record is read back from the service to return its stored state.
                CustomisationFacade.UpdateReportCustomisation(customisation, true);
                return WebServiceFactory.ASMReportCustomisation.Retreive(UserProfile.Session, customisation);
            }
        }

        public static BriveTor.ASM.Common.WebServices.ReportCustomisation CreateReportCustomisation(BriveTor.ASM.Common.WebServices.ReportCustomisation customisation)
        {
            try {
                // On success, this returns the record as the service created it rather than the
                // object that was passed in.
                return WebServiceFactory.ASMReportCustomisation.Create(UserProfile.Session, customisation);
            } catch (Exception se) {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    return CreateReportCustomisation(customisation);
                else
                {
                    string err_str = "There were errors creating the customisation";
                    CustomisationReport_ErrorHandler(se, err_str);
                }
            }
            return null;
        }

        public static BriveTor.ASM.Common.WebServices.ReportCustomisation[] ReadReportCustomisation(int[] ids)
        {
            try {                
                // The ids are passed as given; GetCustomisation calls this with an empty array.
                return WebServiceFactory.ASMReportCustomisation.Read(UserProfile.Session, ids);
            } catch (Exception se) {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    return ReadReportCustomisation(ids);
                else
                {
                    string err_str = "Error retrieve rule customisations";
                    CustomisationReport_ErrorHandler(se, err_str);
                }
            }
            return null;
        }

        /// <summary>
        /// use_gui chooses between an asynchronous update behind a modal progress form and a plain
        /// synchronous call.
        /// </summary>
        public static bool UpdateReportCustomisation(BriveTor.ASM.Common.WebServices.ReportCustomisation customisation, bool use_gui)
        {
            try {
                if (use_gui)
                {
                    using (ASM.Common.Controls.ServiceCallForm progress = new ASM.Common.Controls.ServiceCallForm("Saving customisation and updating reports...", false))
                    {
                        IAsyncResult aresult = WebServiceFactory.ASMReportCustomisation.BeginUpdate(UserProfile.Session, customisation, new AsyncCallback(progress.ServiceFinished), null);
                        progress.ShowDialog(null, aresult);
                        // A Cancel result aborts the update: CancelAsync(null) is called on the
                        // report extractor service and CancelledException is thrown, which the
                        // first catch rethrows instead of treating it as an error.
                        if (progress.DialogResult == DialogResult.Cancel)
                        {
                            WebServiceFactory.ASMReportExtractor.CancelAsync(null);
                            throw new ServiceCallForm.CancelledException();
                        }
                        else {
                            // EndUpdate runs only when the dialog closed without Cancel, and it
                            // surfaces any service error into the catch blocks below.
                            WebServiceFactory.ASMReportCustomisation.EndUpdate(aresult);
                            return true;
                        }
                    }
                }
                else {
                    WebServiceFactory.ASMReportCustomisation.Update(UserProfile.Session, customisation);
                    return true;
                } 
            } catch (ServiceCallForm.CancelledException) {
                // Cancellation is rethrown so the general handler below neither reports it nor
                // retries it.
                throw;
            } catch (Exception se) {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login()) {
                    CustomisationFacade.UpdateReportCustomisation(customisation, use_gui);
                    return true;
                } else {
                    string err_str = "There were errors updating compatibility data";
                    CustomisationReport_ErrorHandler(se, err_str);
                }                
            }
            return false;
        }

        public static bool DeleteReportCustomisation(int[] ids)
        {
            try
            {
                // A return of true means Delete completed without throwing.
                WebServiceFactory.ASMReportCustomisation.Delete(UserProfile.Session, ids);
                return true;
            }
            catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    return CustomisationFacade.DeleteReportCustomisation(ids);
                else
                {
                    string err_str = "There were errors deleting customisation data";
                    CustomisationReport_ErrorHandler(se, err_str);
                }
            }
            return false;
        }

        public static BriveTor.ASM.Common.WebServices.ReportCustomisation GetCustomisation(String moduleID, String name)
        {
            // A null result means ReadReportCustomisation has already reported an error through
            // HandleError; it is turned into an exception here so callers do not carry on with no
            // list.
            ASMws.ReportCustomisation[] list = ReadReportCustomisation(new int[0]);

            if (list == null)
                throw new Exception("ReadReportCustomisation failed");

            foreach (ASMws.ReportCustomisation rc in list)
            {
                // A match needs the name to equal the requested name, a space and the module id,
                // and the module identifier to equal moduleID, both ignoring case. For example,
                // name "Default Profile" with module "M1" matches a record named "default profile
                // m1" whose RuleModuleIdentifier is "m1".
                if (rc.Name.Equals(name + " " + moduleID, StringComparison.InvariantCultureIgnoreCase) && moduleID.Equals(rc.RuleModuleIdentifier, StringComparison.InvariantCultureIgnoreCase))
                {
                    return rc;
                }
            }

            //create default customisation
            ASMws.ReportCustomisation rp = CreateDefaultCustomisation(moduleID);
            // When nothing matches, a default profile for the module is created on the server,
            // whatever name was requested.
            return rp;
        }

        public static ASMws.ReportCustomisation CreateDefaultCustomisation(String moduleID)
        {
            BriveTor.ASM.Common.WebServices.ReportCustomisation rc = new ASMws.ReportCustomisation();
            rc.RuleModuleIdentifier = moduleID;
            // This name format is exactly what GetDefaultCustomisation searches for through
            // GetCustomisation, so later lookups find this record instead of creating another one.
            rc.Name = "Default Profile " + moduleID;
            rc.Description = "Default Profile";
            rc.RuleCustomisations = new ASMws.RuleCustomisation[0];
            // The value returned here is whatever CreateReportCustomisation returns, which is null
            // if the create failed with a non-timeout error.
            rc = CustomisationFacade.CreateReportCustomisation(rc);

            return rc;
        }

        public static BriveTor.ASM.Common.WebServices.ReportCustomisation GetDefaultCustomisation(String identifier)
        {
            return CustomisationFacade.GetCustomisation(identifier, "Default Profile");
        }

        private static void CustomisationReport_ErrorHandler(Exception se, string err_str)
        {
            HandleError("BriveTor.ASM.Facades.CostomisationFacade.cs", err_str, se);
        }

        public static string ExportCustomisations(string[] ids)
        {
            try
            {
                return WebServiceFactory.ASMReportCustomisation.Export(UserProfile.Session, ids);
            } catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    return CustomisationFacade.ExportCustomisations(ids);
                else
                {
                    string err_str = "There were errors exporting the customisation data";
                    CustomisationReport_ErrorHandler(se, err_str);
                }
            }
            // On a non-timeout failure, the method returns an empty string rather than null.
            return "";
        }

        public static string ImportCustomisations(string xml)
        {
            try
            {
                return WebServiceFactory.ASMReportCustomisation.Import(UserProfile.Session, xml);
            } catch (Exception se)
            {
                if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    return CustomisationFacade.ImportCustomisations(xml);
                else
                {
                    string err_str = "There were errors importing the customisation data";
                    CustomisationReport_ErrorHandler(se, err_str);
                }
            }
            // As with export, a non-timeout failure yields an empty string after the error has
            // been reported.
            return "";
        }
    }
}
