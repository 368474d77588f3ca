/*
 * Wraps the rule-module web service: reading rules, rule groups, customisations and the rule
 * module dataset, saving edited rules and groups, and creating, updating and deleting the OQ
 * modules, groups and rules. Every call passes the current user's session. Most methods report
 * failures through RulesFacade_ErrorHandler and return null, false, 0 or a fallback value. Only
 * SaveRuleGroups, SaveRules, CreateOQRuleModule and ExecuteOpenQuerySQL re-log in and repeat after
 * a timeout, and the last two rethrow other errors to the caller. Long-running calls are started
 * asynchronously, shown behind a modal ServiceCallForm, then completed with the matching End call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.WebServices;
using Rule = BriveTor.ASM.Common.WebServices.Rule;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace BriveTor.ASM.Facades
{
	/// <summary>
	/// Summary description for RuleFacade.
	/// </summary>
	public class RuleFacade: BaseFacade
	{
                /// <summary>
                /// There is no timeout retry here: any failure is reported and null returned, so
                /// null means the rules could not be read.
                /// </summary>
                public static TaskRule[] RetrieveCompletedRules(int task_id)
                {
                    string err_str;

                    try
                    {
                        return WebServiceFactory.ASMRuleModule.RetrieveCompletedRules(UserProfile.Session, task_id);
                    }
                    catch (Exception e)
                    {
                        err_str = "There was an error retrieving the completed rules for the given task.";
                        RulesFacade_ErrorHandler(e, err_str);
                        return null;
                    }
                }

                public static RuleOSDependency[] GetOSRules(int rule_module_id)
		{
			string err_str;

			try
			{
				// Same pattern as RetrieveCompletedRules: a reported failure gives null.
				return WebServiceFactory.ASMRuleModule.GetOSRules(UserProfile.Session, rule_module_id);
			}
			catch(Exception e)
			{
				err_str = "There was an error retrieving the OS rules for the given rule module.";
				RulesFacade_ErrorHandler(e,err_str);
			}
			return null;
		}

                public static RuleCustomisation[] GetAllRuleCustomisations(int rule_module_id)
                {
                    // Starts as an empty array so a failed read returns empty rather than null; a
                    // successful read replaces it with whatever the service returns.
                    RuleCustomisation[] def_arr = new RuleCustomisation[] { };

                    try
                    {
                        def_arr = WebServiceFactory.ASMRuleModule.ReadRuleCustomisations(UserProfile.Session, rule_module_id);
                    }
                    catch (Exception e)
                    {
                        string err_str = "There was an error getting rules customisations";
                        RulesFacade_ErrorHandler(e, err_str);
                    }

                    return def_arr;
                }

                /// <summary>
                /// Gathers the rules of every group, in the groups' order, into one flat array with
                /// one service call per group. Passing null for groups loads the module's groups
                /// first; an empty groups array yields an empty result with no per-group calls.
                /// </summary>
                public static Rule[] GetAllRules(int rule_module_id, RuleGroup[] groups)
		{
			try 
			{
                if(groups == null)
                {
                    groups = WebServiceFactory.ASMRuleModule.ReadRuleGroups(UserProfile.Session, rule_module_id);
                }
                
                List<Rule> rules = new List<Rule>();
				if(groups !=null && groups.Length > 0)
				{
					foreach(RuleGroup ruleGroup in groups)
					{
						// Rules are read by the group's Identifier, not its Id. If any group's
						// read throws, the rules gathered so far are dropped and the method
						// returns null.
						Rule[] group_rules = WebServiceFactory.ASMRuleModule.ReadRuleGroupRules(UserProfile.Session, rule_module_id,ruleGroup.Identifier);
						rules.AddRange(group_rules);
					}
				}

                return rules.ToArray();
			}
			catch ( Exception e)
			{
				string err_str = "There was an error getting rules details";
				RulesFacade_ErrorHandler(e,err_str);
			}
			return null;
		}

        /// <summary>
        /// Overload that always loads the groups from the service first.
        /// </summary>
        public static Rule[] GetAllRules(int rule_module_id)
        {
            return GetAllRules(rule_module_id, null);
        }

		public static RuleGroup[] GetAllRuleGroups(int rule_group_module_id)
		{
			try 
			{
				// A failed read is reported and ends in null; there is no timeout retry.
				RuleGroup[] arrRuleGroups = WebServiceFactory.ASMRuleModule.ReadRuleGroups(UserProfile.Session, rule_group_module_id);
				return arrRuleGroups;
			}
			catch ( Exception e)
			{
				string err_str = "There was an error getting rule groups details";
				RulesFacade_ErrorHandler(e,err_str);
			}
			return null;
		}

        /// <summary>
        /// Copies the listed properties into a new Rule, including Id and Identifier, so the copy
        /// still refers to the same stored rule. Values are assigned, not deep-copied, and any Rule
        /// property not set here keeps the value a new instance has.
        /// </summary>
        public static Rule Clone(Rule rule)
        {
            Rule new_rule = new Rule();

            new_rule.Active = rule.Active;
            new_rule.Description = rule.Description;
            new_rule.RuleGroupID = rule.RuleGroupID;
            new_rule.GroupIdentifier = rule.GroupIdentifier;
            new_rule.Id = rule.Id;
            new_rule.Identifier = rule.Identifier;
            new_rule.Manifestation = rule.Manifestation;
            new_rule.Name = rule.Name;
            new_rule.RAG = rule.RAG;
            new_rule.Remediation = rule.Remediation;
            new_rule.TestPlan = rule.TestPlan;

            return new_rule;
        }

        /// <summary>
        /// Same as the Rule overload: copies Id and Identifier along with the other listed
        /// properties into a new RuleGroup.
        /// </summary>
        public static RuleGroup Clone(RuleGroup ruleGroup)
        {
            RuleGroup new_group = new RuleGroup();

            new_group.Active = ruleGroup.Active;
            new_group.Description = ruleGroup.Description;
            new_group.Id = ruleGroup.Id;
            new_group.Identifier = ruleGroup.Identifier;
            new_group.Name = ruleGroup.Name;

            return new_group;
        }

        /// <summary>
        /// Tags every error from this class with the file name before passing it to the inherited
        /// HandleError.
        /// </summary>
        private static void RulesFacade_ErrorHandler(Exception se, string err_str)
        {
            HandleError("BriveTor.ASM.Facades.RuleFacade.cs", err_str, se);
        }

        /// <summary>
        /// With useGUI the update runs asynchronously behind a modal progress form; without it the
        /// same update runs synchronously. Either way, true means the call finished without
        /// throwing.
        /// </summary>
        public static bool SaveRuleGroups(int moduleId, RuleGroup[] ruleGroups, bool useGUI)
        {
            try
            {
                if (useGUI)
                {
                    using (ServiceCallForm frm = new ServiceCallForm("Applying algorithm changes and calculating impact on reporting data", false))
                    {
                        // The form receives both the completion callback and the IAsyncResult.
                        // EndUpdateRuleGroups is called only after ShowDialog returns, and that
                        // End call is where any exception from the service surfaces.
                        System.IAsyncResult asyncResult = WebServiceFactory.ASMRuleModule.BeginUpdateRuleGroups(UserProfile.Session, moduleId, ruleGroups, new System.AsyncCallback(frm.ServiceFinished), null);

                        // show the progress box
                        frm.ShowDialog(null, asyncResult);

                        // get the result of the asynch call, including any exception that webservice may have thrown.
                        WebServiceFactory.ASMRuleModule.EndUpdateRuleGroups(asyncResult);
                    }
                }
                else
                {
                    WebServiceFactory.ASMRuleModule.UpdateRuleGroups(UserProfile.Session, moduleId, ruleGroups);  // update rule will calculate the impact anyway
                }
                return true;
            }
            catch (SoapException soape)
            {

                // A SoapException is a fault returned by the service, so it is reported without
                // the timeout check and never retried. This catch has to stay ahead of the general
                // one, which would otherwise take it.
                string err_str = (useGUI) ? "There were errors saving rule group data" : "There were errors saving rule group data";
                RulesFacade_ErrorHandler(soape, err_str);
            }
            catch (Exception e)
            {
                // Any other exception can trigger a re-login and a repeat of the whole save,
                // including the progress form when useGUI is set.
                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                {
                    return SaveRuleGroups(moduleId, ruleGroups, useGUI);
                }

                string err_str = (useGUI) ? "There were errors saving rule group data" : "There were errors saving rule group data";
                RulesFacade_ErrorHandler(e,err_str);
            }
            return false;
        }

        /// <summary>
        /// Same flow as SaveRuleGroups, but for individual rules, through
        /// BeginUpdateRules/EndUpdateRules or UpdateRules.
        /// </summary>
        public static bool SaveRules(int moduleId, Rule[] rules, bool use_gui)
        {
            try
            {
                if (use_gui)
                {
                    using (ServiceCallForm frm = new ServiceCallForm("Applying algorithm changes and calculating impact on reporting data", false))
                    {
                        System.IAsyncResult asyncResult = WebServiceFactory.ASMRuleModule.BeginUpdateRules(UserProfile.Session, moduleId, rules, new System.AsyncCallback(frm.ServiceFinished), null);

                        // show the progress box
                        frm.ShowDialog(null, asyncResult);

                        // get the result of the asynch call, including any exception that webservice may have thrown.
                        WebServiceFactory.ASMRuleModule.EndUpdateRules(asyncResult);
                    }
                }
                else
                {
                    WebServiceFactory.ASMRuleModule.UpdateRules(UserProfile.Session, moduleId, rules);  // update rule will calculate the impact anyway
                }
                return true;
            }
            catch (SoapException soape)
            {

                // As in SaveRuleGroups, a service fault is reported without any retry.
                string err_str = (use_gui) ? "There were errors saving rule group data" : "There were errors saving rule group data";
                RulesFacade_ErrorHandler(soape, err_str);
            }
            catch (Exception e)
            {
                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                {
                    return SaveRules(moduleId, rules, use_gui);
                }

                string err_str = (use_gui) ? "There were errors saving rule group data" : "There were errors saving rule group data";
                RulesFacade_ErrorHandler(e,err_str);
            }
            return false;
        }

        //sets the rule module dataset from the ruleengine
        public static BriveTor.ASM.Common.DataSets.RuleModuleDataSet ReadModuleDataSet()
        {
            // The service returns its own proxy dataset type; merging it into a new local
            // RuleModuleDataSet copies the data across by matching table names. On failure the
            // empty local dataset is returned, not null.
            BriveTor.ASM.Common.DataSets.RuleModuleDataSet ruleModuleDataSet = new BriveTor.ASM.Common.DataSets.RuleModuleDataSet();
            BriveTor.ASM.Common.WebServices.RuleModuleDataSet webservicerulemoduleDataSet;
            try
            {
                webservicerulemoduleDataSet = WebServiceFactory.ASMRuleModule.RetrieveRuleModuleDataTable(UserProfile.Session);
                ruleModuleDataSet.Merge(webservicerulemoduleDataSet);
            }
            catch (Exception e)
            {
                string err_str = "There was an error retrieving rule dataset";
                RulesFacade_ErrorHandler(e,err_str);
            }
            return ruleModuleDataSet;
        }

        /// <summary>
        /// Always shows the progress form and returns the integer the service produces for the new
        /// module. Errors other than a retried timeout are rethrown to the caller without being
        /// reported, so callers must catch them.
        /// </summary>
        public static int CreateOQRuleModule(string modulename, string description, bool isStack = false)
        {
            using (ServiceCallForm frm = new ServiceCallForm("Creating new Custom Report...", false))
            {
                try
                {
                    System.IAsyncResult asyncResult = WebServiceFactory.ASMRuleModule.BeginCreateOQRuleModule(UserProfile.Session, modulename, description, isStack, new System.AsyncCallback(frm.ServiceFinished), null);


                    // show the progress box
                    frm.ShowDialog(null, asyncResult);

                    // get the result of the asynch call, including any exception that webservice may have thrown.
                    int result = WebServiceFactory.ASMRuleModule.EndCreateOQRuleModule(asyncResult);
                    return result;
                }
                catch (System.Exception se)
                {
                    // The retry passes isStack through, so the repeated call creates the same kind
                    // of module.
                    if (FacadeCommon.ExceptionIsTimeout(se) && FacadeCommon.Login())
                    {
                        return CreateOQRuleModule(modulename, description, isStack);
                    }
                    throw;
                }
            }
        }

        public static bool UpdateOQAlgorithm(string ruleidentifier, string newsqlscript)
        {
            try
            {
                // Returns the service's own success flag; a thrown error is reported and becomes
                // false, with no retry. The other OQ update, delete and create methods below
                // follow this shape.
                return WebServiceFactory.ASMRuleModule.UpdateOQAlgorithm(UserProfile.Session, ruleidentifier, newsqlscript);
            }
            catch (Exception e)
            {
                string err_str = "There was an error update the custom report rule";
                RulesFacade_ErrorHandler(e,err_str);
            }
            return false;
        }

        public static bool UpdateOQRuleModule(int module_id, string newname, string newdescription)
        {
            try
            {
                // Renames and redescribes the module with the given numeric id.
                return WebServiceFactory.ASMRuleModule.UpdateOQRuleModule(UserProfile.Session, module_id, newname, newdescription);
            }
            catch (Exception e)
            {
                string err_str = "There was an error updating the custom report module";
                RulesFacade_ErrorHandler(e,err_str);
            }
            return false;
        }

        public static bool UpdateOQRuleGroup(int rule_group_id, string newidentifier, string newname, string newdescription)
        {
            try
            {
                // The group's identifier can be changed here along with its name and description.
                return WebServiceFactory.ASMRuleModule.UpdateOQRuleGroup(UserProfile.Session, rule_group_id, newidentifier, newname, newdescription);
            }
            catch (Exception e)
            {
                string err_str = "There was an error updating the custom report rule group";
                RulesFacade_ErrorHandler(e,err_str);
            }
            return false;
        }

        public static bool UpdateOQRule(int rule_id, Rule updatedoqrule, string updatedactionidentifier, string updatedsubactionidentifier)
        {
            try
            {
                // Passes the action and sub-action identifiers alongside the edited rule.
                return WebServiceFactory.ASMRuleModule.UpdateOQRule(UserProfile.Session, rule_id, updatedoqrule, updatedactionidentifier, updatedsubactionidentifier);
            }
            catch (Exception e)
            {
                string err_str = "There was an error updating the custom report rule";
                RulesFacade_ErrorHandler(e,err_str);
            }
            return false;
        }

        /// <summary>
        /// Runs the given SQL through the service and returns the resulting DataTable. The progress
        /// form is built with true, unlike the other calls here, and its DialogResult is checked
        /// for Cancel once it closes.
        /// </summary>
        public static DataTable ExecuteOpenQuerySQL(string sql)
        {
            using (ServiceCallForm frm = new ServiceCallForm("Executing SQL Script...", true))
            {
            try
            {
                System.IAsyncResult asyncResult = WebServiceFactory.ASMRuleModule.BeginExecuteOpenQuerySQL(UserProfile.Session, sql, new System.AsyncCallback(frm.ServiceFinished), null);

                // show the progress box
                frm.ShowDialog(null, asyncResult);

                // On Cancel the pending request is cancelled on the proxy and CancelledException
                // is thrown instead of calling EndExecuteOpenQuerySQL, so the caller sees
                // cancellation as an exception.
                if (frm.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    WebServiceFactory.ASMRuleModule.CancelAsync(null); // cancel the webservice request
                    throw new ServiceCallForm.CancelledException();
                }
                // get the result of the asynch call, including any exception that webservice may have thrown.
                return WebServiceFactory.ASMRuleModule.EndExecuteOpenQuerySQL(asyncResult);
            }
            catch (ServiceCallForm.CancelledException) // got to do this before next catch
            {
                // Rethrown unchanged so that cancellation never reaches the timeout check below
                // and never causes a re-login or a rerun of the SQL.
                throw;
            }
            catch (System.Exception exc)
            {
                // A timeout with a successful login reruns the whole query behind a fresh progress
                // form; every other error goes to the caller without being reported.
                if (FacadeCommon.ExceptionIsTimeout(exc) && FacadeCommon.Login())
                {
                    return ExecuteOpenQuerySQL(sql);
                }
                throw;
            }
            }
        }

        public static bool DeleteOQRuleModule(string moduleidentifier)
        {
            try
            {
                // Deletes by module identifier string, while the group and rule deletes below take
                // arrays of numeric ids.
                return WebServiceFactory.ASMRuleModule.DeleteOQRuleModule(UserProfile.Session, moduleidentifier);
            }
            catch (Exception e)
            {
                string err_str = "There was an error deleting the custom report module";
                RulesFacade_ErrorHandler(e,err_str);
            }
            return false;
        }

        public static bool DeleteOQRuleGroup(int[] rule_group_ids)
        {
            try
            {
                // All ids go in one call, and the single returned flag covers the whole array.
                return WebServiceFactory.ASMRuleModule.DeleteOQRuleGroup(UserProfile.Session, rule_group_ids);
            }
            catch (Exception e)
            {
                string err_str = "There was an error deleting the custom report rule group";
                RulesFacade_ErrorHandler(e,err_str);
            }
            return false;
        }

        public static bool DeleteOQRule(int[] rule_ids)
        {
            try
            {
                return WebServiceFactory.ASMRuleModule.DeleteOQRule(UserProfile.Session, rule_ids);
            }
            catch (Exception e)
            {
                string err_str = "There was an error deleting the custom report rule";
                RulesFacade_ErrorHandler(e,err_str);
            }
            return false;
        }

        public static bool CreateOQRule(Rule newoqrule, string actionidentifer, string subactionidentifier)
        {
            try
            {
                // The action and sub-action identifiers are passed alongside the new rule.
                return WebServiceFactory.ASMRuleModule.CreateOQRule(UserProfile.Session, newoqrule, actionidentifer, subactionidentifier);
            }
            catch (Exception e)
            {
                string err_str = "There was an error creating the custom report rule";
                RulesFacade_ErrorHandler(e,err_str);
            }
            return false;
        }

        public static int CreateOQRuleGroup(RuleGroup newoqrulegroup)
        {
            try
            {
                return WebServiceFactory.ASMRuleModule.CreateOQRuleGroup(UserProfile.Session, newoqrulegroup);
            }
            catch (Exception e)
            {
                string err_str = "There was an error creating the custom report rule group";
                RulesFacade_ErrorHandler(e,err_str);
                // After a reported failure this returns 0; any other value is what the service
                // returned for the new group.
                return 0;
            }
        }

        public static CustomReportRuleCreationResult CreateTemplatedOQRule(int existing_rule_id, int rule_group_id, int module_id)
        {
            try
            {
                // Builds the new rule from an existing rule id into the given group and module;
                // null after a reported failure.
                return WebServiceFactory.ASMRuleModule.CreateTemplatedOQRule(UserProfile.Session, existing_rule_id, rule_group_id, module_id);
            }
            catch (Exception e)
            {
                string err_str = "There was an error creating the custom report templated rule";
                RulesFacade_ErrorHandler(e,err_str);
                return null;
            }
        }

        public static string SuggestOQGroupIdentifier(string proposedidentifier)
        {
            try
            {
                return WebServiceFactory.ASMRuleModule.SuggestedOQGroupIdentifier(UserProfile.Session, proposedidentifier);
            }
            catch (Exception e)
            {
                string err_str = "There was an error retrieving a suggested group identifier";
                RulesFacade_ErrorHandler(e,err_str);
                // Falls back to the caller's proposed identifier, so a failed lookup still yields
                // a string, though not one the service suggested.
                return proposedidentifier;
            }
        }

        public static string SuggestOQRuleIdentifier(string proposedidentifier)
        {
            try
            {
                return WebServiceFactory.ASMRuleModule.SuggestedOQRuleIdentifier(UserProfile.Session, proposedidentifier);
            }
            catch (Exception e)
            {
                string err_str = "There was an error suggested the new rule identifier";
                RulesFacade_ErrorHandler(e,err_str);
                // Same fallback as SuggestOQGroupIdentifier, for rule identifiers.
                return proposedidentifier;
            }
        }

        
        /// <summary>
        /// When all the rules in a rule group are selected, then use this method for better performance.
        /// </summary>
        /// <param name="existingRuleGroupId"></param>
        /// <param name="moduleId"></param>
        /// <param name="ruleIds"></param>
        /// <returns></returns>
        public static CustomReportRuleCreationResult[] CreateTemplatedRuleGroupWithGivenRules(int existingRuleGroupId, int moduleId, IEnumerable<int> ruleIds)
        {
            try
            {
                // ruleIds is materialised with ToArray for the service; a null sequence throws
                // ArgumentNullException there, which is caught, reported and turned into null like
                // a service failure.
                return WebServiceFactory.ASMRuleModule.CreateTemplatedOQRuleGroupWithGivenRules(UserProfile.Session, existingRuleGroupId, moduleId, ruleIds.ToArray());
            }
            catch (Exception e)
            {
                string err_str = "There was an error creating the custom report templated rule group with given rules";
                RulesFacade_ErrorHandler(e, err_str);
                return null;
            }
        }

        public static CustomReportRuleCreationResult[] CreateTemplatedRuleGroup(int existing_rule_group_id, int module_id)
        {
            try
            {
                // Templates the whole existing group in one call; null after a reported failure.
                return WebServiceFactory.ASMRuleModule.CreateTemplatedOQRuleGroup(UserProfile.Session, existing_rule_group_id, module_id);
            }
            catch (Exception e)
            {
                string err_str = "There was an error creating the custom report templated rule group";
                RulesFacade_ErrorHandler(e,err_str);
                return null;
            }
        }

        //saves the rule module dataset from the ruleengine
        public static bool UpdateRuleModuleDataSet(BriveTor.ASM.Common.DataSets.RuleModuleDataSet updatedDataSet)
        {
            try
            {
                // Reverse of ReadModuleDataSet: the local dataset is merged into a new proxy-type
                // dataset so it can be sent to the service.
                BriveTor.ASM.Common.WebServices.RuleModuleDataSet webservicerulemodule = new BriveTor.ASM.Common.WebServices.RuleModuleDataSet();
                webservicerulemodule.Merge(updatedDataSet);
                WebServiceFactory.ASMRuleModule.UpdateRuleModuleDataTable(UserProfile.Session, webservicerulemodule);
            }
            catch (Exception e)
            {
                string err_str = "There was an error updating rule dataset";
                RulesFacade_ErrorHandler(e,err_str);
            }
            return true;
        }

        public static bool SynchroniseModules()
        {
            try
            {
                // Unlike every other call here, the session is passed in its string form.
                WebServiceFactory.ASMRuleModule.SynchroniseModules(UserProfile.Session.ToString());
            }
            catch (Exception)
            {
            }
            return true;
        }
    }
}
