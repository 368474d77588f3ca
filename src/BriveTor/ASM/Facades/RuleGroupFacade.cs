/*
 * Reads the rule groups of a module and the rules of one group, and saves a single group, through
 * the rule-module service with the current user's session. Read failures are reported through
 * RuleGroupFacade_ErrorHandler and return null, with no retry; SaveGroup returns true only when
 * the update completes without throwing.
 */
using System;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;
 using System.Web.Services.Protocols;


namespace BriveTor.ASM.Facades
{
	/// <summary>
	/// Summary description for RuleGroupFacade.
	/// </summary>
	public class RuleGroupFacade: BaseFacade
	{

        public static RuleGroup[] GetGroups(int moduleId)
        {
            try
            {
                return WebServiceFactory.ASMRuleModule.ReadRuleGroups(BaseFacade.UserProfile.Session, moduleId);
            }
            catch (Exception e)
            {

                string err_str = "There was an error reading groups";
                RuleGroupFacade_ErrorHandler(e,err_str);
            }
            return null;
		}

		private static void RuleGroupFacade_ErrorHandler(Exception se,string err_str) 
		{
			BaseFacade.HandleError("BriveTor.ASM.Facades.RuleGroupFacade.cs",err_str,se);
		}

        public static Rule[] GetGroupRules(int moduleId, string groupIdentifier)
        {
            try
            {
                // Groups are addressed by their string identifier here, as RuleFacade.GetAllRules
                // does when reading each group's rules.
                return WebServiceFactory.ASMRuleModule.ReadRuleGroupRules(BaseFacade.UserProfile.Session, moduleId, groupIdentifier);
            }
            catch (Exception e)
            {

                string err_str = "There was an error reading group rules";
                RuleGroupFacade_ErrorHandler(e,err_str);
            }
            return null;
        }

        public static bool SaveGroup(RuleGroup group, int moduleId, bool use_gui)
        {
            try
            {
                // The service call takes an array, so the group is wrapped in a one-element array.
                // With use_gui the update runs asynchronously behind a modal progress form,
                // otherwise synchronously.
                if (use_gui)
                {
                    using (ServiceCallForm frm = new ServiceCallForm("Applying Rule group changes and calculating impact on report data...", false))
                    {
                        System.IAsyncResult asyncResult = WebServiceFactory.ASMRuleModule.BeginUpdateRuleGroups(BaseFacade.UserProfile.Session, moduleId, new RuleGroup[] { group }, new System.AsyncCallback(frm.ServiceFinished), null);

                        // show the progress box
                        frm.ShowDialog(null, asyncResult);

                        // get the result of the asynch call, including any exception that webservice may have thrown.
                            WebServiceFactory.ASMRuleModule.EndUpdateRuleGroups(asyncResult);
                    }
                }
                else
                {
                        WebServiceFactory.ASMRuleModule.UpdateRuleGroups(BaseFacade.UserProfile.Session, moduleId, new RuleGroup[] { group });  // update rule will calculate the impact anyway
                }
                return true;
            }
            catch (SoapException soape)
            {

                // Service faults are reported and never retried; this catch has to come before the
                // general one.
                string err_str = (use_gui) ? "There were errors saving rule group data" : "There were errors saving rule group data";
                RuleGroupFacade_ErrorHandler(soape, err_str);
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                {
                    // After a timeout and successful re-login the save is repeated with use_gui
                    // set to false, so the retry runs synchronously without the progress form.
                    return SaveGroup(group, moduleId, false);
                }

                string err_str = (use_gui) ? "There were errors saving rule group data" : "There were errors saving rule group data";
                RuleGroupFacade_ErrorHandler(e,err_str);
            }
            return false;
        }
	}
}
