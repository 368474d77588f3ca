/*
 * Turns rule-module report XML into HTML pages, PDF bytes, CSV downloads and chart or effort
 * tables, and runs direct SQL reads against repository tables for RAG counts, per-application
 * risk, actions and costs. The HTML, PDF and CSV paths share one shape: settle the application id
 * lists from CommonReportData, ask a RuleModule for report XML plus its XSLT through
 * RetrieveReportXML, splice user attributes into the report element by string replacement, then
 * transform with MSXML or XslCompiledTransform. Retrieve and RetrieveXml write the default
 * application set back into the CommonReportData they receive, so the caller sees the changed
 * lists afterwards. Each SQL helper overwrites the transaction's Cmd property with a fresh command
 * before filling a DataSet. RegenerateReportingRepository drives a repository rebuild through a
 * ServiceHelper as a chain of separately committed transactions.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.ReportArchitecture;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.StoredProcedure;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using System.Xml.Linq;
using MSXML2;
using BriveTor.ASM.Common.Tuples.Generic;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic
{
	/// <summary>
	/// No fields are declared, and every member except getRuleGroupDetails is static, so each call
	/// works only on what it is handed.
	/// </summary>
	public class ReportExtractor
	{

		/// <summary>
		/// Produces the HTML for a report page: it settles which applications to report on, fetches
		/// report XML and XSLT from the requested rule module, patches both as strings, adds
		/// merged-module and facility elements through the MSXML DOM, then runs the stylesheet and
		/// returns its output. Throws ASMException when the stylesheet lacks the form-data marker
		/// or the transform yields an empty string.
		/// </summary>
		public static string Retrieve(Transaction tr, CommonReportData crd)
		{
			string report_xml = null, transformation_xslt = null;
			// A fixed en-us culture is handed to RetrieveReportXML, independent of the culture of
			// the calling thread.
			CultureInfo culture = new CultureInfo("en-us");

			//the Overview is the default page when the admin logges in.  When it fails because of
			//an Exception we still want to to have the default set of applications.  If we don't have
			//any set of applications that we want to display we will use the default application set.
			//This will be catered for in the next if statement.
			if (crd.FormModuleName.Equals(ReportHelper.ReportRepresentatives[ReportType.OverviewSummary].Identifier, StringComparison.InvariantCultureIgnoreCase)
				|| ((crd.SelectedAppSIDs == null || crd.SelectedAppSIDs.Count == 0) && (crd.AppSIDs == null || crd.AppSIDs.Count == 0)))
			{
				//set the set of applcations I want to analyse
				crd.AppSIDs = asm_sticky_application.GetApplicationIDs(tr, true);
			}
			// With no selection at all, the selection becomes the same list object as the full
			// application set; an empty but non-null selection is left alone here and handled when
			// selectedSids is built.
			if (crd.SelectedAppSIDs == null)
			{
				crd.SelectedAppSIDs = crd.AppSIDs;
			}
			// A single application id from the query string overrides the list: when
			// _query_app_sid has a value, only that id, cast to StickyApplicationId, is reported;
			// otherwise every id in AppSIDs is converted.
			var sids = crd._query_app_sid.HasValue ?
				new List<ApplicationId>() { new ApplicationId((StickyApplicationId)crd._query_app_sid.Value) } :
				ApplicationId.BuildListFromInts(crd.AppSIDs, false);

            // An empty selection falls back to the full set, so AppSIDs [4, 9] with an empty
            // SelectedAppSIDs gives selected ids built from [4, 9].
            var selectedSids = ApplicationId.BuildListFromInts(crd.SelectedAppSIDs.Count == 0 ? crd.AppSIDs : crd.SelectedAppSIDs, false);
			// The authenticated user supplies the login passed to RetrieveReportXML, the name and
			// login attributes added to the report element, and the role whose facilities are
			// listed.
			var user = new AuthenticatedUser().GetUser(tr);
			{
				// FRMKEY_MODULE_ID from the request URL names the rule module; the value
				// overview_summary, matched case-insensitively, skips all module work.
				string module_id = crd.URL["FRMKEY_MODULE_ID"];
				{  // if it is the default page it has nothing to do with any rulemodules, therfore just swap out the variable 0 no question asked
                    // Starts empty so that the overview path adds no merged_report_modules element
                    // further down.
                    string[] merged_identifiers = new string[] { };
					if (string.Compare(module_id, "overview_summary", StringComparison.OrdinalIgnoreCase) != 0)
					{
					    // The RuleModule is built for this user and module id before any
					    // identifiers are chosen.
					    var mod = new RuleModule(tr, user, module_id);
							
					    // if the module is not the currently selected module, the focus identifier still says
						// the module that was selected when the focus tokena nd merged module tokens were
						// last refreshed.  Therefore module focus identifier tokens remain the ruleid/moduleidentifier
						// when mods change.  Therefore i must create a new array with the focus idnetifier
						// set to the module identifier.
						merged_identifiers = new string[]{crd.FocusReportIdentifier};
						// A non-empty merged list replaces the focus identifier entirely, e.g.
						// merged [m1, m2] gives [m1, m2] and the focus identifier is dropped.
						if (crd.MergedModuleIdentifiers.Count > 0)
						{
							merged_identifiers = crd.MergedModuleIdentifiers.ToArray();
						}
						// Both the reported ids and the selected ids go in, along with the pre and
						// post image ids from crd; report_xml and transformation_xslt come back
						// through the out parameters.
						mod.RetrieveReportXML(sids, crd.CustomisationID, crd.URL, user.DELEntity.login, culture, out report_xml, out transformation_xslt, selectedSids, merged_identifiers, crd.Pre_image_id, crd.Post_image_id);
					}

					//<!--FORM_DATA_INSERT-->
					//We need to combine the results and the transformation XSLT
					//the user name and other parameters
					int insert_pos = transformation_xslt.IndexOf("<!--FORM_DATA_INSERT-->", StringComparison.Ordinal);
					// The marker is located with an ordinal search and cut out of the stylesheet;
					// a stylesheet without it aborts the whole request with ASMException.
					if (insert_pos != -1)
					{
						transformation_xslt = transformation_xslt.Remove(insert_pos, "<!--FORM_DATA_INSERT-->".Length);
					}
					else
					{
						throw new ASMException("form data insert token is missing in output xslt file");
					}
                    // Builds an opening-tag prefix carrying the user's full name, login and form
                    // token; SecurityElement.Escape turns quotes, apostrophes, ampersands and
                    // angle brackets into entities so the values stay inside the single-quoted
                    // attributes.
                    string param = string.Format("<report user='{0}' login='{1}' token='{2}'", System.Security.SecurityElement.Escape(user.FullName), System.Security.SecurityElement.Escape(user.DELEntity.login), System.Security.SecurityElement.Escape(crd.FormToken));
				    // With a query application id the prefix gains app_sid, e.g. one ending
				    // token='t' becomes token='t' app_sid='12'.
				    if (crd._query_app_sid.HasValue)
				    {
				        param = string.Format("{0} app_sid='{1}'", param, crd._query_app_sid.Value);
				    }
				    // String.Replace rewrites every occurrence of "<report", so <report
				    // version='1'> becomes <report user='…' login='…' token='…' version='1'>, the
				    // new attributes placed before the existing ones.
				    report_xml = report_xml.Replace("<report", param);
					// Every [%BASE_URL%] placeholder in the stylesheet takes the site's base URL
					// from crd.
					transformation_xslt = transformation_xslt.Replace("[%BASE_URL%]", crd.BaseURL);
                    // External data works on the XML string by inserting before "</report>", so it
                    // has to run before the text is loaded into the DOM.
                    report_xml = AddExternalData(crd, report_xml);					
					Logger.Debug("transforming xsl(xml)->html ");

					string html;

					// MSXML 6 DOM with resolveExternals off, so DTDs and external entities
					// referenced by the report XML are not fetched during loadXML.
					DOMDocument60 xml = new DOMDocument60() { async = true, resolveExternals = false };
					xml.loadXML(report_xml);

					// Adds merged_report_modules under the document root with one
					// module_identifier child per non-empty identifier, e.g. <module_identifier
					// id="7">m1</module_identifier>; each identifier costs a RuleModule
					// construction to read its key_id.
					if (merged_identifiers.Length > 0)
					{
						var merged_mods_elem = xml.createElement("merged_report_modules");
						foreach (string merged_identifier in merged_identifiers)
						{
							if (!string.IsNullOrEmpty(merged_identifier))
							{
								var merged_mods_id = xml.createElement("module_identifier");
								var rule_module = new RuleModule(tr, user, merged_identifier);
								merged_mods_id.setAttribute("id", rule_module.DELEntity.key_id.ToString(CultureInfo.InvariantCulture));
								merged_mods_id.text = merged_identifier;
								merged_mods_elem.appendChild(merged_mods_id);
							}
						}
						xml.documentElement.appendChild(merged_mods_elem);
					}
					{
						// Appended whatever the role holds, so a role with no facilities still
						// gives an empty facilities element; each facility contributes only its
						// name attribute.
						var facilities_elem = xml.createElement("facilities");
						foreach (Facility fac in user.AssignedRole.GetFacilities())
						{
							var fac_elem = xml.createElement("facility");
							fac_elem.setAttribute("name", fac.DELEntity.name);
							facilities_elem.appendChild(fac_elem);
						}
						xml.documentElement.appendChild(facilities_elem);

						// The stylesheet goes into a free-threaded DOM, which
						// XSLTemplate60.stylesheet requires; the template compiles it,
						// createProcessor gives a processor bound to the report DOM, and the
						// output is read back as a string after transform.
						var xsl_data = new FreeThreadedDOMDocument60() { async = true, resolveExternals = false };
						xsl_data.loadXML(transformation_xslt);
						var processors = new XSLTemplate60();
						processors.stylesheet = xsl_data;
						var xslProc = processors.createProcessor();
						xslProc.input = xml;
						xslProc.transform();
						html = (string)xslProc.output;
						// An empty result is treated as a failure rather than returned as a blank
						// page.
						if (string.IsNullOrEmpty(html))
						{
							throw new ASMException("xsl transformed the report xml into an empty string, this is usually because of a xlst problem or invalid xml data");
						}
					}

					Logger.Timestamp("exit ReportExtractor.Retrieve");
					return html;
				}
			}
		}

		/// <summary>
		/// Merges an optional External_Data XML fragment from the request URL into the report XML.
		/// A null or empty parameter returns the XML unchanged. Otherwise the fragment is parsed
		/// with XDocument.Parse, which throws XmlException on malformed input, its dates and
		/// comment values are rewritten, and its root element is inserted before the closing report
		/// tag.
		/// </summary>
		private static string AddExternalData(CommonReportData crd, string xml)
		{

			if (!String.IsNullOrEmpty(crd.URL["External_Data"]))
			{
				XDocument externalXml = XDocument.Parse(crd.URL["External_Data"]);

				var createdElements = from n in externalXml.Descendants()
									  where n.Name == "Created"
									  select n;

				foreach (var element in createdElements)
				{
					// DateTime.Parse uses the thread culture; ToLocalTime treats an unspecified
					// kind as UTC and leaves a value Parse already returned as local alone; the
					// result is written with the invariant pattern dd MMM yyyy, HH:mm, giving a
					// three-letter English month and a 24-hour time.
					element.Value = DateTime.Parse(element.Value)
						.ToLocalTime()
						.ToString("dd MMM yyyy, HH:mm", CultureInfo.InvariantCulture);
				}

				// Only ApplicationCompatibilityComment and ChosenComment elements are rewritten,
				// and only when each has both a Trust and a Value descendant; the first of each in
				// document order is used.
				var commentTypeElements = from n in externalXml.Descendants()
									  where n.Name == "ApplicationCompatibilityComment" || n.Name == "ChosenComment"
									  select n;

				foreach (var element in commentTypeElements)
				{
					var trustElement = element.Descendants().FirstOrDefault(n => n.Name == "Trust");
					var valueElement = element.Descendants().FirstOrDefault(n => n.Name == "Value");
					
					if (trustElement != null && valueElement != null)
					{
						valueElement.Value = GetImageRAG(valueElement.Value, trustElement.Value);
					}
				}

				// An XElement's string form is its XML, so the fragment becomes the last child of
				// the report root; if the text has no "</report>" nothing is added, and every
				// occurrence is replaced if there are several.
				xml = xml.Replace("</report>", externalXml.Root + "</report>");
			}
			return xml;
		}

		/// <summary>
		/// Maps a status value and a trust flag to an image name with exact, case-sensitive
		/// comparisons. The four plain statuses return fixed names and ignore trust. For the nine
		/// EXT_ values the name is "rag_" plus the first character of trust in lower case, then a
		/// suffix, e.g. trust "Yes" and EXT_ISSUES_RED give "rag_y" + "_a_r" = "rag_y_a_r".
		/// </summary>
		private static string GetImageRAG(string value, string trust)
		{
			string image_name = "";

			//<Trust>Yes</Trust>  <Trust>No</Trust>

			// if the status is one of Compatible, Incompatible, Known Issues, or Unknown
			if (value == "COMPATIBLE")
			{
				return image_name + "rag_j_g";
			}
			if (value == "INCOMPATIBLE")
			{
				return image_name + "rag_j_r";
			}
			if (value == "KNOWN_ISSUES")
			{
				return image_name + "rag_j_a";
			}
			if (value == "UNKNOWN")
			{
				return image_name + "rag_j_u";
			}

			// A null or empty trust leaves the prefix empty, so EXT_COMPATIBLE_GREEN without trust
			// yields just "_g_g".
			if (!string.IsNullOrEmpty(trust))
			{
				image_name = image_name + "rag_";
				image_name = image_name + trust.ToLower()[0];
			}
			
			// otherwise get the image name based off of the information
			//Compatible Green with Trust True
			if (value == "EXT_COMPATIBLE_GREEN")
			{
				return image_name + "_g_g";
			}
			//Compatible Amber with Trust True
			if (value == "EXT_COMPATIBLE_AMBER")
			{
				return image_name + "_g_a";
			}
			//Compatible Red with Trust True
			if (value == "EXT_COMPATIBLE_RED")
			{
				return image_name + "_g_r";
			}

			//Issues Green
			if (value == "EXT_ISSUES_GREEN")
			{
				return image_name + "_a_g";
			}
			//Issues Amber
			if (value == "EXT_ISSUES_AMBER")
			{
				return image_name + "_a_a";
			}
			//Issues Red
			if (value == "EXT_ISSUES_RED")
			{
				return image_name + "_a_r";
			}

			//InCompatible Green
			if (value == "EXT_INCOMPATIBLE_GREEN")
			{
				return image_name + "_r_g";
			}
			//InCompatible Amber
			if (value == "EXT_INCOMPATIBLE_AMBER")
			{
				return image_name + "_r_a";
			}
			//Incompatible Red
			if (value == "EXT_INCOMPATIBLE_RED")
			{
				return image_name + "_r_r";
			}
			
			// Any other value appends the fixed unknown name to whatever prefix was built, e.g.
			// trust "No" and value "X" give "rag_n" followed by "rag_j_u".
			return image_name + "rag_j_u";
		}

		/// <summary>
		/// Instance method that hands the data-layer transaction and module identifier straight to
		/// asm_rule_module.
		/// </summary>
		public DataTable getRuleGroupDetails(Transaction tr, string ruleModuleIdentifier)
		{
			return asm_rule_module.GetRuleGroupDetails(tr.DBL_Transaction, ruleModuleIdentifier);
		}

		/// <summary>
		/// Retrieve the rule module for the specified transaction / module_key
		/// </summary>
		/// <param name="tr">Transaction to use</param>
		/// <param name="sticky_ids">App Sids</param>
		/// <param name="userID">user id</param>
		/// <returns>DataSet</returns>
		public static DataSet RetrieveOverViewDataSet(Transaction tr, List<ApplicationId> sticky_ids, string userID)
		{
			var user = new AuthenticatedUser().GetUser(tr);
            // Only modules that are both Licensed and Active feed the overview query; userID goes
            // to the query unchanged.
            var all_modules = RuleModule.ReadAll(tr).Where(mod => mod.Licensed && mod.Active).ToList();
            var query = new RuleModuleArchitecture.Queries.OverviewSummary(tr, all_modules, userID);
		    var app_ids = UserSelectedApplicationsHelper.GetSelection(tr, user.DELEntity.user_id, Selection.Default); 
			// The user's stored default selection wins; sticky_ids is used only when that
			// selection is empty, and NoApplicationData is thrown when both are empty.
			if (!app_ids.Any())
			{
				app_ids = sticky_ids;
			}
			if (!app_ids.Any())
			{
				throw new NoApplicationData();
			}
			DataSet set = query.GetDataSet(tr, app_ids);

			return set;
		}


		/// <summary>
		/// Returns the raw report XML for the requested module with no string patching or
		/// transform, and null for overview_summary. The default application set is loaded here
		/// when FRMKEY_RESOLUTION is quick_start or both id lists are empty.
		/// </summary>
		public static string RetrieveXml(Transaction tr, CommonReportData crd)
		{
			string xml = null;

			CultureInfo culture = new CultureInfo("en-us");

			if (crd.URL["FRMKEY_RESOLUTION"].Equals("quick_start", StringComparison.InvariantCultureIgnoreCase)
				|| ((crd.SelectedAppSIDs == null || crd.SelectedAppSIDs.Count == 0) && (crd.AppSIDs == null || crd.AppSIDs.Count == 0)))
			{
				//set the set of applcations I want to analyse
				crd.AppSIDs = asm_sticky_application.GetApplicationIDs(tr, true);
			}
			if (crd.SelectedAppSIDs == null)
			{
				crd.SelectedAppSIDs = crd.AppSIDs;
			}
			var sids = crd._query_app_sid.HasValue ?
				new List<ApplicationId>() { new ApplicationId((StickyApplicationId)crd._query_app_sid.Value) } :
				ApplicationId.BuildListFromInts(crd.AppSIDs, false);

			var user = new AuthenticatedUser().GetUser(tr);
			// Selected ids go through BuildListFromSticky with the transaction, whereas the
			// reported ids use BuildListFromInts.
			var sel_sids = ApplicationId.BuildListFromSticky(tr, crd.SelectedAppSIDs);
			{
				string module_id = crd.URL["FRMKEY_MODULE_ID"];
				if (string.Compare(module_id, "overview_summary", StringComparison.OrdinalIgnoreCase) != 0)
				{
					var mod = new RuleModule(tr, user, module_id);
					// if the module is not the currently selected module, the focus identifier still says
					// the module that was selected when the focus tokena nd merged module tokens were
					// last refreshed.  Therefore module focus identifier tokens remain the ruleid/moduleidentifier
					// when mods change.  Therefore i must create a new array with the focus idnetifier
					// set to the module identifier.
					var merged_identifiers = new string[] { crd.FocusReportIdentifier };
					// A null or empty merged list keeps the single focus identifier; otherwise the
					// merged list replaces it.
					if (crd.MergedModuleIdentifiers != null && crd.MergedModuleIdentifiers.Any())
					{
						merged_identifiers = crd.MergedModuleIdentifiers.ToArray();
					}
					// RetrieveReportXML always hands back a stylesheet through its out parameter;
					// here it is received and not returned.
					string xslt;
					mod.RetrieveReportXML(sids, crd.CustomisationID, crd.URL, user.DELEntity.login, culture, out xml, out xslt, sel_sids, merged_identifiers, crd.Pre_image_id, crd.Post_image_id);
				}
				return xml;
			}
		}

		/// <summary>
		/// Runs the embedded IssueDistribution.xslt over report XML, expects its output to be an
		/// XML-serialised List&lt;GroupRags&gt;, and turns that into bar-chart rows. When the
		/// output is blank, tMax and tPortfolio keep the caller's values and an empty DataTable
		/// with no columns is returned.
		/// </summary>
		public static DataTable GetIssueDistributionData(string xml, ref int tMax, ref int tPortfolio)
		{
			string xslt = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.IssueDistribution.xslt");

			DOMDocument60 doc = new DOMDocument60()
			{ async = true, resolveExternals = false };
			doc.loadXML(xml);
			FreeThreadedDOMDocument60 xslDoc = new FreeThreadedDOMDocument60()
			{ async = true, resolveExternals = false };
			XSLTemplate60 xslTemplate = new XSLTemplate60();
			xslDoc.loadXML(xslt);
			xslTemplate.stylesheet = xslDoc;
			IXSLProcessor xslProc = xslTemplate.createProcessor();
			xslProc.input = doc;
			xslProc.transform();
			string stringResult = (string)xslProc.output;

			DataTable result = new DataTable();

			if (stringResult.Trim() != "")
			{
				System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(typeof(List<GroupRags>));
				System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new StringReader(stringResult));
				List<GroupRags> groups = (List<GroupRags>)x.Deserialize(reader);

				// tMax and tPortfolio are passed by reference so the chart scale and portfolio
				// size come back alongside the table.
				result = CreateBarChartData(groups, ref tMax, ref tPortfolio);
			}

			return result;
		}

		/// <summary>
		/// Finds the action chosen for a rule by comparing upper-cased identifiers, so matching
		/// ignores case; the first ActionChoice that matches wins and an empty string means no
		/// choice.
		/// </summary>
		private static string GetChosenAction(string ruleid, ActionInfoPack aip)
		{
			foreach (ActionChoice ac in aip.Chosen)
			{
				if (ac.RuleIdentifier.ToUpper() == ruleid.ToUpper())
				{
					return ac.ActionIdentifier;
				}
			}
			return "";
		}

		/// <summary>
		/// Same case-insensitive search over the pack's actions, returning the RAG as invariant
		/// text, or an empty string when no identifier matches.
		/// </summary>
		private static string GetActionRAG(string actionid, ActionInfoPack aip)
		{
			foreach (Objects.Action action in aip.Actions)
			{
				if (action.Identifier.ToUpper() == actionid.ToUpper())
				{
					return action.RAG.ToString(CultureInfo.InvariantCulture);
				}
			}
			return "";
		}

		/// <summary>
		/// Same search, returning the action's description or an empty string.
		/// </summary>
		private static string GetActionDescription(string actionid, ActionInfoPack aip)
		{
			foreach (Objects.Action action in aip.Actions)
			{
				if (action.Identifier.ToUpper() == actionid.ToUpper())
				{
					return action.Description;
				}
			}
			return "";
		}

		/// <summary>
		/// Same search, returning the complexity identifier that GetActionEffortData stores as
		/// Effort.
		/// </summary>
		private static string GetActionComplexity(string actionid, ActionInfoPack aip)
		{
			foreach (Objects.Action action in aip.Actions)
			{
				if (action.Identifier.ToUpper() == actionid.ToUpper())
				{
					return action.ComplexityIdentifier;
				}
			}
			return "";
		}

		/// <summary>
		/// Same search, returning the action name, which GetActionEffortData uses as the grouping
		/// key for its items.
		/// </summary>
		private static string GetActionName(string actionid, ActionInfoPack aip)
		{
			foreach (Objects.Action action in aip.Actions)
			{
				if (action.Identifier.ToUpper() == actionid.ToUpper())
				{
					return action.Name;
				}
			}
			return "";
		}

		/// <summary>
		/// Counts, per action, how many applications need it in one module and each action's share
		/// of the total. Each app-rule pair in the module's ActionInfoPack gets its chosen action,
		/// pairs are reduced to distinct application and action combinations, NOREM is left out,
		/// and the rest are tallied per action name.
		/// </summary>
		public static ActionEffortData GetActionEffortData(string xml, string moduleid, Transaction transaction)
		{
			ActionEffortData result = new ActionEffortData();

			ActionInfoPack aip = BriveTor.ASM.BusinessLogic.ActionStuff.ReadActionInfoPack(transaction, moduleid, false);


			//The aip object contains a list of all the applications and corrseponding rules with an action
			//This needs to be correlated with the actions
			//Group the data into rows of application and action

			DataTable t = new DataTable("ruleactions");
            t.Columns.Add("appid");
            t.Columns.Add("ruleid");
            t.Columns.Add("chosenaction");

			DataRow dr;
			// One row per AppRule; a rule with no chosen action gets an empty chosenaction value.
			foreach (AppRule ar in aip.AppsXRules) {
				
				dr = t.NewRow();
                dr["appid"] = ar.AppSID.ToString(CultureInfo.InvariantCulture);
				dr["ruleid"] = ar.RuleIdentifier;
				dr["chosenaction"] = GetChosenAction(ar.RuleIdentifier, aip);
				t.Rows.Add(dr);
				t.AcceptChanges();
			}

			//Create a dataset of tables of application with a chosen action where they all point to the same key
			//Then create another data set of actions, with the specified tagged in, Once the data structures are created
			//read through the data structure counting the number of times certain actions need to be undertaken
			//will need to know the complexity type related to the action

			List<AppAction> aa = new List<AppAction>();
			bool foundAction;
			AppAction testAction;
			// Deduplicates on the appid and chosenaction text pair, so rows (5,A), (5,A), (5,B)
			// give the two AppActions (5,A) and (5,B), and one application with many rules
			// choosing the same action counts once for it.
			foreach (DataRow drow in t.Rows)
			{
				foundAction = false;
				foreach (AppAction action in aa)
				{
					if (drow["appid"].ToString() == action.AppID && drow["chosenaction"].ToString() == action.ActionID)
					{
						foundAction = true;
					}
				}

				if (!foundAction)
				{
					testAction = new AppAction()
					{
						ActionID = drow["chosenaction"].ToString(),
						AppID = drow["appid"].ToString()
					};
					aa.Add(testAction);
				}

			}

			//now the AppAction object contains the set of actions that need to be completed
			int appsNumber;
			foreach (AppAction action in aa)
			{
				// NOREM, compared case-insensitively, never reaches the counts.
				if (action.ActionID.ToUpper()!="NOREM")
				{
					//Now read through effort data object and update the relevant cells for each app
					//Does the action already exist in the EffortItem
					bool found = false;
					int loc = 0;
					ActionEffortItem tmpEffortItem = new ActionEffortItem();
					// Items are matched by action name, not identifier, ignoring case; when
					// several match, the last one seen is taken. A match adds one to NumApps,
					// which is stored as text and parsed back each time.
					for (int i = 0; i < result.Items.Count; i++)
					{
						ActionEffortItem eff = result.Items[i];

						if (eff.Action.ToUpper() == GetActionName(action.ActionID.ToUpper(),aip).ToUpper())
						{
							tmpEffortItem = eff;
							found = true;
							loc = i;
						}
					}

					if (found)
					{
						appsNumber = int.Parse(tmpEffortItem.NumApps)+1;
						tmpEffortItem.NumApps = appsNumber.ToString(CultureInfo.InvariantCulture);
						result.Items[loc]=tmpEffortItem;
					}
					else
					{
						// First application for this action: NumApps starts at "1" and AppsPercent
						// at "0" until the percentage pass fills it.
						ActionEffortItem item = new ActionEffortItem()
						{
							Action=GetActionName(action.ActionID,aip),
							NumApps = "1",
							AppsPercent = "0",
							ActionDescription=GetActionDescription(action.ActionID,aip),
							Effort=GetActionComplexity(action.ActionID,aip),
							RAG=GetActionRAG(action.ActionID,aip)
						};

						result.Items.Add(item);
					}

				}
			}

			//work out percentages across all
			decimal numOfApps = new decimal(0);
			// The total is the sum of NumApps across items, i.e. the number of distinct
			// application and action pairs kept, so an application needing two actions counts
			// twice.
			foreach (ActionEffortItem item in result.Items)
			{
				numOfApps = numOfApps + decimal.Parse(item.NumApps);
			}

			foreach (ActionEffortItem item in result.Items)
			{
				// Each share to one decimal place, formatted with the current culture's decimal
				// separator, e.g. counts 3 and 1 give 75.0 and 25.0; with no items neither loop
				// runs and nothing is divided.
				decimal numOfAppsPercent = (decimal.Parse(item.NumApps) * new decimal(100)) / numOfApps;
				item.AppsPercent=numOfAppsPercent.ToString("0.0");
			}

			return result;
		}

		/// <summary>
		/// Builds a four-column table, Series Label, Red, Amber and Green, with one row per group,
		/// each colour an integer percentage of that group's tPortfolio truncated toward zero: Red
		/// 3 of 8 gives 300 / 8 = 37. A null or empty list gives a table with columns but no rows.
		/// </summary>
		private static DataTable CreateBarChartData(List<GroupRags> groups, ref int tMax, ref int tPortfolio)
		{
			// tMax is reset here and ends as the largest raw Red, Amber or Green count across
			// every group, not a percentage.
			tMax = 0;
			DataTable dt = new DataTable();
			dt.Columns.Add("Series Label", typeof(string));
			dt.Columns.Add("Red", typeof(int));
			dt.Columns.Add("Amber", typeof(int));
			dt.Columns.Add("Green", typeof(int));

			if (groups != null && groups.Count > 0)
			{
				foreach (GroupRags group in groups)
				{
					// Overwritten by each group in turn, so the caller receives the last group's
					// portfolio size.
					tPortfolio = group.tPortfolio;
					tMax = (tMax < group.Rags.Red) ? group.Rags.Red : tMax;
					tMax = (tMax < group.Rags.Amber) ? group.Rags.Amber : tMax;
					tMax = (tMax < group.Rags.Green) ? group.Rags.Green : tMax;

					dt.Rows.Add(new object[] { group.GroupName, Convert.ToInt32(((group.Rags.Red * 100) / tPortfolio)), Convert.ToInt32(((group.Rags.Amber * 100) / tPortfolio)), Convert.ToInt32(((group.Rags.Green * 100) / tPortfolio)) });
				}
			}

			return dt;
		}

		/// <summary>
		/// application_id_p is always treated as a sticky id and converted to the transient id the
		/// module query takes. The module comes from the RuleModuleManagers singleton, chosen by
		/// the transaction's database configuration identifier, instead of a RuleModule built for
		/// the user.
		/// </summary>
		public static ReportExpandedDetails RetrieveReportExpandedDetails(Transaction tr, string module_id, List<string> rule_identifiers, int application_id_p, List<int> conflicting_app_ids)
		{
			var sticky_application_id = (StickyApplicationId)application_id_p;
			var application_id = new ApplicationId(sticky_application_id);
			var transient_app_id = application_id.GetTransient(tr); //note don't use application_id_p as that could be either sticky/transient

			var multi_module_manager = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(tr.DBL_Transaction.DBConfiguration.Identifier);
			var module = multi_module_manager.GetRuleModule(module_id);

		    var result = module.GetRulesReportExpandedDetailsObj(tr, rule_identifiers, (int)transient_app_id, conflicting_app_ids);

			return result;
		}

		/// <summary>
		/// Same module lookup as the previous method, but renders the expanded details of several
		/// rules as CSV and reports the selected application's name through application_name.
		/// sticky_app_id is converted, while the conflicting ids are taken as transient already.
		/// </summary>
		public static string RetrieveReportExpandedDetailsCsv(Transaction tr, string module_id, List<string> rule_identifiers,
			int sticky_app_id, List<int> conflicting_transient_app_ids, CultureInfo culture, out string application_name)
		{
			var sticky_application_id = (StickyApplicationId)sticky_app_id;
			var application_id = new ApplicationId(sticky_application_id);
			var transient_app_id = application_id.GetTransient(tr); //note don't use application_id_p as that could be either sticky/transient

			var multi_module_manager = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(tr.DBL_Transaction.DBConfiguration.Identifier);
			var module = multi_module_manager.GetRuleModule(module_id);

			var rules = new Dictionary<string, RuleModuleArchitecture.Rules.Rule>();
			// Dictionary.Add throws ArgumentException on a repeated identifier, so
			// rule_identifiers must hold each rule once.
			foreach (var rule_identifier in rule_identifiers)
			{
				var rule = module.GetRule(rule_identifier);
				rules.Add(rule_identifier, rule);
			}

			var xml_documents = module.GetRulesReportExpandedDetailsXml(tr, rule_identifiers, (int)transient_app_id, conflicting_transient_app_ids);

			// The dictionary passed to the CSV writer must contain the current application and
			// every conflicting one, keyed by transient id, because CreateCsvFileFromXml indexes
			// it for each row.
			var apps = new Application(tr);
			var transient_ids = new List<ApplicationId> {application_id};
			foreach (var app_id in conflicting_transient_app_ids) {
				transient_ids.Add(new ApplicationId((TransientApplicationId)app_id));
			}
		    var user_selections = apps.ReadAsDictionary(transient_ids);

			// The application name comes from the same dictionary, looked up by the transient id.
			var selected_app = user_selections[transient_app_id];

			application_name = selected_app.Name;

			return CreateCsvFileFromXml(xml_documents, transient_app_id, user_selections, rules, culture);
		}

		public static string CreateCsvFileFromXml(List<XmlDocument> xml_documents, TransientApplicationId curr_app_id,
			Dictionary<TransientApplicationId, Objects.Application> apps, Dictionary<string, RuleModuleArchitecture.Rules.Rule> rules, CultureInfo culture)
		{
			// No documents gives an empty string before apps[curr_app_id] is ever looked up.
			if(xml_documents.Count == 0) {
				return string.Empty;
			}
			var output = new StringBuilder();
			const string error_msg = "CSV extraction from XML failed for Expanded Details.";
			var app = apps[curr_app_id];

			// Only FileNotFoundException becomes error_msg; a missing node or attribute, an
			// unknown application id or an unknown rule raises its own exception to the caller.
			try { 
				// XSL not working, so have created a manual xml to csv handler. This is what the XSL should be doing.
				foreach (var xml_document in xml_documents)
				{
					var identifier = xml_document.SelectSingleNode("wrapper").Attributes.GetNamedItem("identifier").InnerText;

					var helper_info_nodeset = xml_document.SelectNodes("wrapper/headers/col");

					var sb = new StringBuilder();

                    sb.Append("\"Current Product Name\",\"Current Manufacturer\",\"Current Version\",\"Current Filename\",\"Conflicting Product Name\",\"Conflicting Manufacturer\",\"Conflicting Version\",\"Conflicting Filename\",\"Identifier\",\"Rag\",\"Description\"");
					// The conflicting_application_id column is skipped both here and in each row,
					// keeping header and data columns aligned; its value feeds the conflicting
					// application fields instead.
					foreach (XmlNode helper_info in helper_info_nodeset)
					{
						if (!helper_info.Attributes.GetNamedItem("name").InnerText.Equals("conflicting_application_id"))
						{
							var header_title = helper_info.Attributes.GetNamedItem("title").InnerText;
							sb.Append(",\"" + header_title + "\"");
						}
					}
					output.Append(sb + "\r\n");

					var nodeset = xml_document.SelectNodes("wrapper/data/row");
					foreach (XmlNode node in nodeset)
					{
						sb = new StringBuilder();
						sb.Append("\"" + app.Name + "\",");
                        sb.Append("\"" + app.Manufacturer + "\",");
					    sb.Append("\"" + app.VersionString + "\",");
                        sb.Append("\"" + app.OriginalSourceFile + "\",");

						// Each row's conflicting_application_id is read as a transient id and must
						// be a key of apps, or KeyNotFoundException is thrown.
						var conflicting_application_id = (TransientApplicationId)Convert.ToInt32(node.Attributes.GetNamedItem("conflicting_application_id").InnerText);
						var conflicting_app = apps[conflicting_application_id];
					    sb.Append("\"" + conflicting_app.Name + "\",");
                        sb.Append("\"" + conflicting_app.Manufacturer + "\",");
                        sb.Append("\"" + conflicting_app.VersionString + "\",");
                        sb.Append("\"" + conflicting_app.OriginalSourceFile + "\",");

                        sb.Append("\"" + identifier + "\",");
						
						// Rag and description come from the rule named by the wrapper's
						// identifier, the name in the caller's culture, so the same values repeat
						// on every row of that table.
						var rule = rules[identifier];
						sb.Append("\"" + rule.rag + "\",");
						sb.Append("\"" + rule.Name(culture)+"\"");

						var nl = node.SelectNodes("col");
						foreach (XmlNode n in nl)
						{
							if (!n.Attributes.GetNamedItem("name").InnerText.Equals("conflicting_application_id"))
							{
								var field_value = n.Attributes.GetNamedItem("data").InnerText;
							    sb.Append(",\"" + field_value + "\"");
							}
						}
						// Each row, like the header, ends with CRLF; the separator after the table
						// adds two more.
						output.Append(sb + "\r\n");
					}
					output.Append("\r\n\r\n");	//3 lines between tables
				}

			}
			catch (FileNotFoundException)
			{
				return error_msg;
			}


			return output.ToString();
		}

		/// <summary>
		/// Renders a report as PDF bytes. Report XML and XSLT come from the module in
		/// FRMKEY_MODULE_ID for crd.SelectedAppSIDs, used as both the reported and the selected
		/// ids; the XML is patched as text, transformed by MSXML into Siberix report markup,
		/// patched again, and published as PDF. Returns null when the module gives no stylesheet;
		/// any failure while rendering is logged and rethrown as ASMException.
		/// </summary>
		public static byte[] RetrievePdf(Transaction tr, CommonReportData crd, int? report_customisation_id, NameValueCollection request_url, string resourcesPhysicalPath)
		{
			// Both cultures of the calling thread are set to en-US for the rest of the call, so
			// culture-sensitive formatting on this thread follows US conventions.
			System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

			string xml;
			string xslt;

			MemoryStream xmlStream = null;
			MemoryStream pdfStream = null;

			List<int> sids = crd.SelectedAppSIDs;
			var culture = new CultureInfo("en-us");
			var user = new AuthenticatedUser().GetUser(tr);
			string module_id = request_url["FRMKEY_MODULE_ID"];
			var mod = new RuleModule(tr, user, module_id);
			var application_ids = ApplicationId.BuildListFromInts(sids, false);
			var all_application_ids = application_ids;
			// The user's full name is passed where Retrieve passes the login, and no merged
			// identifiers are given.
			mod.RetrieveReportXML(application_ids, report_customisation_id, request_url, new AuthenticatedUser().GetUser(tr).FullName, culture, out xml, out xslt, 
				all_application_ids,null,crd.Pre_image_id,crd.Post_image_id);

            // Only the escaped user attribute is added, to every occurrence of "<report".
            var param = string.Format("<report user='{0}'", System.Security.SecurityElement.Escape(new AuthenticatedUser().GetUser(tr).FullName));
            xml = xml.Replace("<report", param);
			// Text clean-up before the transform: <br /> becomes a line break, escaped request_url
			// tags are dropped, "More Information:" and "Fix:" start a new line, and any utf-16
			// text, such as an encoding declaration, becomes utf-8.
			xml = xml.Replace("<br />", "\r\n");
			xml = xml.Replace("&lt;/request_url&gt;", "");
			xml = xml.Replace("&lt;request_url&gt;", "");
			xml = xml.Replace("More Information:", "\r\nMore Information:");
			xml = xml.Replace("Fix:", "\r\nFix:");
			xml = xml.Replace("utf-16", "utf-8");
			
			byte[] b = null;

			if (xslt != null)
			{
				// The CURRENT_YEAR placeholder gets the current year as invariant digits.
				xslt = xslt.Replace("[%CURRENT_YEAR%]", DateTime.Now.Year.ToString(CultureInfo.InvariantCulture));
				xslt = xslt.Replace("utf-16", "utf-8");

				// Get original directory
				string dir = Directory.GetCurrentDirectory();

				// Directory.SetCurrentDirectory changes the working directory for the whole
				// process, so relative image paths in the report resolve under
				// resourcesPhysicalPath; the finally block restores the saved directory even when
				// rendering fails.
				try
				{
					//Change directory temporarily, such that Siberix resolves the images correctly.
					System.IO.Directory.SetCurrentDirectory(resourcesPhysicalPath);

					DOMDocument60 xmlDoc = new DOMDocument60() { async = true, resolveExternals = false };
					xmlDoc.loadXML(xml);

					//Siberix report
					Siberix.Report.Report testReport = new Siberix.Report.Report();

					FreeThreadedDOMDocument60 xsltDoc = new FreeThreadedDOMDocument60() { async = true, resolveExternals = false };
					XSLTemplate60 processors = new XSLTemplate60();
					xsltDoc.loadXML(xslt);
					processors.stylesheet = xsltDoc;
					IXSLProcessor xslProc = processors.createProcessor(); 
					xslProc.input = xmlDoc;
					xslProc.transform();

					string report = (string)xslProc.output;

					// Base-URL image links, with and without a slash after the placeholder, become
					// relative images\ paths, and HTML img and src become the Image element and
					// Source attribute passed to the report loader.
					report = report.Replace("[%BASE_URL%]/images/", "images\\");
					report = report.Replace("[%BASE_URL%]images/", "images\\");
					report = report.Replace("<img ","<Image ");
					report = report.Replace(" src=", " Source=");

					// Inserts a LinkText style directly after the HeaderH1 style, then turns each
					// escaped url span into a Link using it, e.g. "&lt;url&gt; x &lt;/url&gt;"
					// becomes <Link Style="LinkText" Reference="x">x</Link>, the \s* parts
					// trimming whitespace. Without RegexOptions.Singleline the dot stops at line
					// breaks, so only spans written on one line are rewritten.
					string pattern = @"\<Style\s*Id\s*=\s*""HeaderH1""\s*\>(.*?)\</Style\>";
					report = Regex.Replace(report, pattern, "<Style Id=\"HeaderH1\">$1</Style><Style Id=\"LinkText\"><Font Name=\"Arial\" Size=\"10\" Bold=\"False\"/><Brush Color=\"#F8971d\" /></Style>");
					report = Regex.Replace(report, @"&lt;url&gt;\s*(.+?)\s*\&lt;/url&gt;", "<Link Style=\"LinkText\" Reference=\"$1\">$1</Link>");
					
					// GDI+ substitutes another family when a requested font is not installed, so
					// comparing the created font's Name with the request tells whether the
					// requested font is present; if it is, every quoted "Arial" font name is
					// switched to it.
					bool fontnameExists = new System.Drawing.Font("Arial Unicode MS",10f).Name.Equals("Arial Unicode MS",StringComparison.OrdinalIgnoreCase);
					
					if(fontnameExists){
						report = report.Replace("\"Arial\"","\"Arial Unicode MS\"");
					}

					// The markup is encoded as UTF-8, and GetBytes emits no byte order mark; the
					// stream is rewound so Load reads it from the start.
					xmlStream = new MemoryStream();
					UTF8Encoding encoding = new UTF8Encoding();
					byte[] toBytes = encoding.GetBytes(report);
					xmlStream.Write(toBytes,0,toBytes.Length);
					xmlStream.Position = 0;
					
					//Load converted string into the report
					testReport.Load(xmlStream);

					// Publish the report as a PDF Document
					// Could publish to following types: PDF, Excel, TIFF, HTML, XML, WORD, LaTeX
					pdfStream = new MemoryStream();
					// The PDF bytes are copied out with ToArray before the finally block closes
					// the stream.
					testReport.Publish(pdfStream, Siberix.Report.FileFormat.PDF);
					
					b = pdfStream.ToArray();
				}
				catch(Exception ex)
				{
					Logger.Exception("There was an error while creating a pdf report.",ex);
						
					throw new ASMException("Failed to generate the pdf for the report",ex);
				}
				finally
				{
					//Restore the directory
					System.IO.Directory.SetCurrentDirectory(dir);
					if (xmlStream != null)
					{
						xmlStream.Close();
					}
					if (pdfStream != null)
					{
						pdfStream.Close();
					}
				}
			}

			return b;
		}
		
		/// <summary>
		/// Dispatch order matters: any non-null searchFor wins, then FRMKEY_ACTION values
		/// BrowseTables and BrowseData, compared ignoring case; everything else gets the main
		/// browse page.
		/// </summary>
		public static string RetrieveSearchandBrowse(Transaction tr, CommonReportData crd, string searchFor, string binaries)
		{
			if (searchFor != null)
			{
				return RetrieveSearch(tr, crd, searchFor, binaries);
			}
			if (string.Equals(crd.URL["FRMKEY_ACTION"], "BrowseTables", StringComparison.InvariantCultureIgnoreCase))
			{
				return BrowseMSITables(tr, crd);
			}
			if (string.Equals(crd.URL["FRMKEY_ACTION"], "BrowseData", StringComparison.InvariantCultureIgnoreCase))
			{
				return BrowseTableData(tr, crd);
			}
			return GetMainSearchBrowse(tr, crd);		
		}

		/// <summary>
		/// Transforms with XslCompiledTransform rather than MSXML: the stylesheet is compiled from
		/// its string, the search XML is re-read from OuterXml, and output goes to a StringWriter.
		/// Application name and table filters come from FRMKEY_APP_NAME and FRMKEY_TABLE.
		/// </summary>
		public static string RetrieveSearch(Transaction tr, CommonReportData crd, string searchfor, string binaries)
		{
            var xmlDocument = Explorer.GetSearchForXml(tr, crd.FormToken, searchfor, binaries, crd.URL["FRMKEY_APP_NAME"], crd.URL["FRMKEY_TABLE"]);

			string xslt = Explorer.GetSearchForXslt();
            xslt = xslt.Replace("[%BASE_URL%]", crd.BaseURL);
			var xslCompiledTransform = new XslCompiledTransform();
			xslCompiledTransform.Load(XmlReader.Create(new StringReader(xslt)));
			var stringWriter = new StringWriter();
			var xmlWriter = XmlWriter.Create(stringWriter);
			var xmlReader = XmlReader.Create(new StringReader(xmlDocument.OuterXml));
			xslCompiledTransform.Transform(xmlReader, null, xmlWriter, null);
			return stringWriter.ToString();
		}

		/// <summary>
		/// FRMKEY_APP_ID must parse as an Int32; Int32.Parse throws on a null or non-numeric value.
		/// The form token travels with it to fetch the table list.
		/// </summary>
		private static string BrowseMSITables(Transaction tr, CommonReportData crd)
		{
			string appId = crd.URL["FRMKEY_APP_ID"];
			XmlDocument xmlDocument = Explorer.GetMSITablesXml(tr, crd.FormToken, Int32.Parse(appId));
			string xslt = Explorer.GetMSITablesXsl();
            xslt = xslt.Replace("[%BASE_URL%]", crd.BaseURL);
			Logger.Debug("transforming xsl(xml)->html ");
			var xslCompiledTransform = new XslCompiledTransform();
			xslCompiledTransform.Load(XmlReader.Create(new StringReader(xslt)));
			var stringWriter = new StringWriter();
			var xmlWriter = XmlWriter.Create(stringWriter);
			var xmlReader = XmlReader.Create(new StringReader(xmlDocument.OuterXml));
			xslCompiledTransform.Transform(xmlReader, null, xmlWriter, null);
			var html = stringWriter.ToString();
			Logger.Timestamp("exit ReportExtractor.Retrieve");
			return html;
		}

		/// <summary>
		/// Same inputs as BrowseMSITables plus FRMKEY_TABLE, but the transform runs in MSXML: the
		/// XmlDocument is serialised to OuterXml and reloaded into a DOMDocument60.
		/// </summary>
		private static string BrowseTableData(Transaction tr, CommonReportData crd)
		{
			string appId = crd.URL["FRMKEY_APP_ID"];
			XmlDocument xmlDocument = Explorer.GetTableDataXml(tr, Int32.Parse(appId), crd.URL["FRMKEY_TABLE"]);
			string xslt = Explorer.GetTableDataXsl();
            xslt = xslt.Replace("[%BASE_URL%]", crd.BaseURL);
			Logger.Debug("transforming xsl(xml)->html ");
			DOMDocument60 xml = new DOMDocument60() { async = true, resolveExternals = false };
			xml.loadXML(xmlDocument.OuterXml);
			var xsl_data = new FreeThreadedDOMDocument60() { async = true, resolveExternals = false };
			xsl_data.loadXML(xslt);
			var processors = new XSLTemplate60();
			processors.stylesheet = xsl_data;
			var xslProc = processors.createProcessor();
			xslProc.input = xml;
			xslProc.transform();
			var html = (string)xslProc.output;
			Logger.Timestamp("exit ReportExtractor.Retrieve");
			return html;
		}

		/// <summary>
		/// Builds the browse page's input directly in MSXML: a browse root holding a user element
		/// with the form token, then one application element per row from
		/// asm_application.RetrieveAll with id, name, manufacturer, version and source children,
		/// and transforms it with the search-and-browse stylesheet.
		/// </summary>
		private static string GetMainSearchBrowse(Transaction tr, CommonReportData crd)
		{
			var installedApps = asm_application.RetrieveAll(tr);
            var xmlDocument = new DOMDocument60 { async = true, resolveExternals = false };
			var rootNode = xmlDocument.appendChild(xmlDocument.createElement("browse"));

			var userNode = rootNode.appendChild(xmlDocument.createElement("user"));
			var tokenElem = xmlDocument.createElement("token");
			tokenElem.text = crd.FormToken;
			userNode.appendChild(tokenElem);

			foreach (var installedApp in installedApps)
			{
				var appNode = rootNode.appendChild(xmlDocument.createElement("application"));
				var appElem = xmlDocument.createElement("id");
				appElem.text = installedApp.application_id.ToString(CultureInfo.InvariantCulture);
				appNode.appendChild(appElem);

				appElem = xmlDocument.createElement("name");
				appElem.text = installedApp.product_name;
				appNode.appendChild(appElem);

				appElem = xmlDocument.createElement("manufacturer");
				appElem.text = installedApp.manufacturer;
				appNode.appendChild(appElem);

				appElem = xmlDocument.createElement("version");
				appElem.text = installedApp.version;
				appNode.appendChild(appElem);

				appElem = xmlDocument.createElement("source");
				appElem.text = installedApp.source;
				appNode.appendChild(appElem);
			}

			string xslt = Explorer.GetSearchandBrowseXslt();
            xslt = xslt.Replace("[%BASE_URL%]", crd.BaseURL);
			Logger.Debug("transforming xsl(xml)->html ");
			
			var xslDoc = new FreeThreadedDOMDocument60
			{
				async = true,
				resolveExternals = false
			};
			var processors = new XSLTemplate60();
			xslDoc.loadXML(xslt);
			processors.stylesheet = xslDoc;
			var xslProc = processors.createProcessor();
			xslProc.input = xmlDocument;
			xslProc.transform();
			var outputXhtml = (string) xslProc.output;

			Logger.Timestamp("exit ReportExtractor.Retrieve");
			return outputXhtml;
		}
		
		/// <summary>
		/// Creates strdirectory when absent, then deletes files matching strfilter whose last write
		/// is at least a day old. Failures on a single file, and any other failure in the method,
		/// are caught and ignored, so the caller never sees an exception from here.
		/// </summary>
		public static void CleanupExportDirectory(string strdirectory,string strfilter ){
		
			//clean out the download directory	
			try{
				if (!System.IO.Directory.Exists(strdirectory))
	            {
	                    System.IO.Directory.CreateDirectory(strdirectory);
	            }

				string [] files = System.IO.Directory.GetFiles(strdirectory,strfilter);
				foreach(string file in files){
					System.IO.FileInfo filetmp = new FileInfo(file);
		            TimeSpan fileDetails = DateTime.Now - filetmp.LastWriteTime;
		            // TimeSpan.Days counts whole days only, so a file written 23 hours ago
		            // survives and one written 25 hours ago is deleted.
		            if (fileDetails.Days >= 1)
		            {
		                try
		                {
		                    System.IO.File.Delete(file);
		                }
		                catch (Exception)
		                {
		                   // Continue on
		                }
		            }
				}
			
			}catch (Exception)
            {
               // Continue on
            }
		
		}

		/// <summary>
		/// Writes a report as a CSV file in the Download folder and returns its URL under
		/// crd.BaseURL. Overview resolutions write the report text as is; other reports are
		/// transformed by the module's stylesheet unless the report text is not XML, in which case
		/// it is written unchanged. An empty string comes back when there is no stylesheet or the
		/// transform-and-write step throws.
		/// </summary>
		public static string RetrieveCsv(Transaction tr, CommonReportData crd, int? report_customisation_id, NameValueCollection request_url)
		{

			var culture = new CultureInfo("en-us");

			// the CSV goes where the link below (the reports' base url, the site's address as the configuration wizard writes it, + Download/) serves it
			string download_path = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath)), "Download");
			// CleanupExportDirectory already swallows its own failures; this catch adds a second
			// layer around it.
			try
			{
				CleanupExportDirectory(download_path,"*.csv");
			}
			catch (Exception)
			{
			}
			
			
			string xml = null, xslt = null;

			List<int> sids = crd.SelectedAppSIDs;
			string module_id = request_url["FRMKEY_MODULE_ID"];

			var user = new AuthenticatedUser().GetUser(tr);
			var application_ids = ApplicationId.BuildListFromInts(sids, false);
			var all_application_ids = application_ids;
			// For the overview summary module no report is fetched, so rut stays the instance
			// created here and its resolution alone decides the switch below.
			RuleModuleManager.ReportType rut = new RuleModuleManager.ReportType();
			if (string.Compare(module_id, ReportHelper.ReportRepresentatives[ReportType.OverviewSummary].Identifier, StringComparison.Ordinal) != 0)
			{
				var mod = new RuleModule(tr, user, module_id);
				rut = mod.RetrieveReportXML(application_ids, report_customisation_id, request_url, new AuthenticatedUser().GetUser(tr).FullName, culture, out xml, out xslt,
					all_application_ids,null,crd.Pre_image_id,crd.Post_image_id);
			}
			string url = @"";
			// The overview and overview_csv resolutions write xml straight to the file with no
			// transform and return at once; the file name comes from DateTime.ToString with a
			// pattern into which a new GUID has been spliced, followed by "].csv".
			switch(rut.resolution)
            {
                case RuleModuleManager.Resolution.overview:
                case RuleModuleManager.Resolution.overview_csv:
					string download_location;	//Results will be placed into this folder afterwards
					string excelfilename;
					download_location = download_path;
					excelfilename = "ExcelReport" + DateTime.Now.ToString("ddMMyyyyHHmmss [" + Guid.NewGuid()) + "].csv";
          			System.IO.File.WriteAllText(Path.Combine(download_location, excelfilename), xml,  Encoding.UTF8);
					url = Path.Combine(crd.BaseURL, "Download/" + excelfilename);
                    return url;
            }
			// Only the escaped user attribute is added, to every occurrence of "<report".
			string param = string.Format("<report user='{0}'", System.Security.SecurityElement.Escape(new AuthenticatedUser().GetUser(tr).FullName));
		    xml = xml.Replace("<report", param);

			if (xslt != null)
			{
				try
				{
					DOMDocument60 xmlDoc = new DOMDocument60() { async = true, resolveExternals = false };
					bool is_xml = xmlDoc.loadXML(xml);	// the issue and action details come as CSV already (AllAppIssueDetails, AllAppActionDetails)
					XSLTemplate60 processors = new XSLTemplate60();
					FreeThreadedDOMDocument60 xsldoc = new FreeThreadedDOMDocument60() { async = true, resolveExternals = false };
					xsldoc.loadXML(xslt);
					processors.stylesheet = xsldoc;
					IXSLProcessor xslproc = processors.createProcessor();
					xslproc.input = xmlDoc;
					xslproc.transform();
				
					string download_path2 = download_path;
					// The name is ExcelReport, then the current time as ddMMyyyyHHmmss, then .csv.
					string excelfilename2 = "ExcelReport" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".csv";

					// loadXML returning false marks report text that is not XML; the transform
					// still runs over the empty document, but is_xml then picks the raw report
					// text for the file instead of the transform output.
					System.IO.File.WriteAllText(Path.Combine(download_path2, excelfilename2), is_xml ? (string)xslproc.output : xml, Encoding.UTF8); 
					url = Path.Combine(crd.BaseURL, "Download/" + excelfilename2);
				}
				catch(Exception ex)
				{
					// The failure is logged and not rethrown, leaving url empty for the caller.
					Logger.Exception("There was an error while creating a csv report.",ex);	
				}
			}

			return url;
		}

		/// <summary>
		/// Retrieve the Application RAGS for for the selected list of modules
		/// </summary>
		/// <param name="tr">The current transaction</param>
		/// <param name="sticky_ids">The list of sticky application ids you want to retriev the info for </param>
		/// <param name="moduleId">The Id of the selected module</param>
		/// <param name="customised">OUTPARAM: Determines whether ruleguidance has been cutomised</param>
		/// <returns>returns the specified rags</returns>
		public static ApplicationReportRAGS GetRAGforAllModules(Transaction tr, List<int> sticky_ids,  List<int> moduleId, out bool customised)
		{
			// The sticky ids become ApplicationId objects through BuildListFromSticky, which needs
			// the transaction, before RuleModule.GetRAGforAllApps does the work and sets
			// customised.
			return RuleModule.GetRAGforAllApps(tr, ApplicationId.BuildListFromSticky(tr,sticky_ids), moduleId, out customised);
		}

		/// <summary>
		/// Retrieve the Application RAGS for for the selected list of modules
		/// This function returns the RulesID and the Rag Id for each Application
		/// </summary>
		/// <param name="tr">The current transaction</param>
		/// <param name="ruleModuleID">The Id of the selected module</param>
		/// <param name="stickyIds">The list of sticky application ids you want to retriev the info for</param>
		/// <param name="customised">OUTPARAM: Determines whether ruleguidance has been cutomised</param>
		/// <returns>returns the specified rags</returns>
		public static Pair<List<int>, List<int>> GetModuleRAGforApps(Transaction tr, int ruleModuleID, List<int> stickyIds, out bool customised)
		{
			var user = new AuthenticatedUser().GetUser(tr);
			// The module is constructed for the authenticated user from its numeric id, and the
			// pair comes back from GetRAGforApps untouched.
			var module = new RuleModule(tr, user, ruleModuleID);

		    var results = module.GetRAGforApps(ApplicationId.BuildListFromSticky(tr, stickyIds), out customised);

		    return results;
		}

		/// <summary>
		/// Retrieve the Application RAGS for for the selected list of modules
		/// This function returns the RulesID and the Rag Id for each Application
		/// </summary>
		/// <param name="tr">The current transaction</param>
		/// <param name="ruleModuleID">The Id of the selected module</param>
		/// <param name="stickyIds">The list of sticky application ids you want to retriev the info for</param>
		/// <returns>returns a list of ApplicationRags object</returns>
		public static List<ApplicationRags> GetModuleRAGforAppsFromRepository(Transaction tr, int ruleModuleID, List<int> stickyIds)
		{
			var user = new AuthenticatedUser().GetUser(tr);
			// Reads the reporting repository, the store RegenerateReportingRepository fills,
			// through ReportingRepositoryAdmin; stickyIds are passed as plain ints without
			// conversion.
			var report = new ReportingRepositoryAdmin(tr, user);

			var results = report.GetModuleRagsForAppsFromRepository(ruleModuleID,stickyIds);

			return results;

		}

		/// <summary>
		/// Retrieve the Application RAGS per module
		/// This funtion returns a list of ApplicationRagPerModule object 
		/// that build a hierarchical structure with all info pieces for a single app
		/// </summary>
		/// <param name="tr">The current transaction</param>
		/// <param name="ruleModuleID">The Module Id</param>
		/// <param name="stickyIds">The list of Sticky Application ID</param>
		/// <param name="image_id">Can be null - Estate that is being queried</param>
		/// <param name="pre_image_id">Can be null - Baseline that is being queried</param>
		/// <returns></returns>
		public static List<ApplicationRagsPerModule> GetApplicationRagsPerModuleFromRepository(Transaction tr, int ruleModuleID, List<int> stickyIds, int? image_id, int? pre_image_id)
		{
			var user = new AuthenticatedUser().GetUser(tr);
			// Same repository reader; null image_id or pre_image_id are passed through unchanged
			// to the repository query.
			var report = new ReportingRepositoryAdmin(tr, user);

			var results = report.GetApplicationRagsPerModuleFromRepository(ruleModuleID, stickyIds,image_id,pre_image_id);

			return results;
		}



		/// <summary>
		/// This function will regenerate the reports stored in the database using the current rules and ruleguidance for the current configuration
		/// </summary>
		/// <param name="sh">Service Helper transaction object to use</param>
		/// <param name="moduleIds">array moduleIds to regenerate rules for, if null then all rules will be regenerated</param>
		/// <returns></returns>
		public static string RegenerateReportingRepository(ServiceHelper sh, int[] moduleIds = null)
		{
			// Each preparation step runs in its own Medium transaction committed before the next:
			// the administrator user, all rule module rows, the RuleModule objects, then the
			// snapshot list; the save runs in one long transaction. Any exception is caught and
			// its Message returned in place of the success text, so callers must inspect the
			// string.
			string result;
			try
			{
				sh.BeginTran(Transaction.TransactionLengthEnum.Medium);

				User user = new AuthenticatedUser().GetUser(sh.Transaction, "administrator");
				sh.CommitTran();

				sh.BeginTran(Transaction.TransactionLengthEnum.Medium);
				// Retrieve all existing modules for the transaction configuration
				var list_mods = new asm_rule_module().LookupAll(sh.Transaction, new BriveTor.ASM.DataLayer.BaseLayer.Clause());
				sh.CommitTran();

				sh.BeginTran(Transaction.TransactionLengthEnum.Medium);
				var modules = new List<RuleModule>();
				foreach (var mod in list_mods)
				{
					// A null or empty moduleIds selects every module; otherwise only modules whose
					// rule_module_id is listed.
					if (moduleIds== null || !moduleIds.Any() || moduleIds.Contains(mod.rule_module_id))
					{
						var m = new RuleModule(sh.Transaction, user, mod);
						modules.Add(m);
					}
				}
				sh.CommitTran();

				sh.BeginTran(Transaction.TransactionLengthEnum.Medium);
				var snapshotTable = new snap_image();
				var snapshots = snapshotTable.LookupAll(sh.Transaction, new BriveTor.ASM.DataLayer.BaseLayer.Clause());
				sh.CommitTran();

				sh.BeginLongTran();
				// The default selection is filled through SwapInAllApps for the administrator
				// inside a using block, so UserSelectedApplications is disposed after the save,
				// which covers the chosen modules, every snapshot image id and all report queries.
				var app_sel = UserSelectedApplicationsHelper.GetDefaultSelection(sh.Transaction);
				using (var usa = new UserSelectedApplications(app_sel))
				{
					usa.SwapInAllApps(sh.Transaction, user.DELEntity.user_id);
					var report = new ReportingRepositoryAdmin(sh.Transaction, user);
					report.SaveAnalysisResultsToReportingRepository(modules.ToArray(), snapshots.Select(snap_image => snap_image.image_id).ToList(), ReportingRepositoryAdmin.ReportQueries.AllReports, app_sel);
				}
				
				sh.CommitTran();

				result = "Successfully refreshed the reporting repository";
			}
			catch (Exception e)
			{
				result = e.Message;
			}
			return result;
		}

		public static Rags TotalRags(Transaction tran,string moduleId, int? imageId, int? preImageId)
		{
			string sql = String.Format(@"SELECT *
                FROM [dbo].[repository_estate_pie_chart] r
                WHERE pre_image_id_static {0} AND image_id_static {1} AND rule_module_identifier_static = @moduleId", !preImageId.HasValue ? " IS NULL" : " = " + preImageId, !imageId.HasValue ? "IS NULL" : " = " + imageId);
			System.Data.Common.DbDataAdapter adapter = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
			tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
			tran.DBL_Transaction.Cmd.CommandText = sql;
			tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
			var moduleParameter = tran.DBL_Transaction.Cmd.CreateParameter();
			moduleParameter.ParameterName = "@moduleId";
			moduleParameter.Value = moduleId ?? string.Empty;
			tran.DBL_Transaction.Cmd.Parameters.Add(moduleParameter);
			adapter.SelectCommand = tran.DBL_Transaction.Cmd;
			var set = new DataSet();
			adapter.Fill(set);

			// Only the first row is read; with no matching row Rows[0] throws
			// IndexOutOfRangeException. The seven counts are unboxed as int, so each column must
			// come back as a non-null int.
			var row = set.Tables[0].Rows[0];
			Rags rag = new Rags((int)row["rag_count_standard_red_static"], (int) row["rag_count_standard_amber_static"],
				(int) row["rag_count_standard_green_static"], (int) row["rag_count_custom_red_static"], (int) row["rag_count_custom_amber_static"],
				(int) row["rag_count_custom_green_static"], (int) row["rag_count_unanalysed_static"]);

			return rag;

		}

		public static List<ApplicationAnalyseResults> GetApplicationAnalyseResults(Transaction tran, List<int> appSids, string moduleId, int? imageId, int? preImageId)
		{
			var list = new List<ApplicationAnalyseResults>();

			// The table is per module: moduleId is placed inside the bracketed name with each "]"
			// doubled as bracket quoting requires, and appSids are joined into the IN list, e.g.
			// [3, 7] gives in (3,7). One ApplicationAnalyseResults is built per returned row.
			string sql = String.Format(@"SELECT sticky_application_id_static, standard_risk_static, customised_risk_static, status_static
                FROM [dbo].[repository_assessment_application_{0}] r
                WHERE pre_image_id_static {2} AND image_id_static {3} AND r.sticky_application_id_static in ({1})", (moduleId ?? string.Empty).Replace("]", "]]"), string.Join(",", appSids.ToArray()), !preImageId.HasValue ? " IS NULL" : " = " + preImageId, !imageId.HasValue ? "IS NULL" : " = " + imageId);

			System.Data.Common.DbDataAdapter adapter = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
			tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
			tran.DBL_Transaction.Cmd.CommandText = sql;
			tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
			adapter.SelectCommand = tran.DBL_Transaction.Cmd;
			var set = new DataSet();
			adapter.Fill(set);

			var dtb = set.Tables[0];
			for (var i = 0; i < dtb.Rows.Count; i++)
			{
				var aar = new ApplicationAnalyseResults
				{
					Id = (int)dtb.Rows[i]["sticky_application_id_static"],
					Rag = (int)dtb.Rows[i]["standard_risk_static"],
					CustomRag = (int)dtb.Rows[i]["customised_risk_static"],
					Status = dtb.Rows[i]["status_static"].ToString()
				};

				list.Add(aar);

			}

			return list;
		}

		public static List<ApplicationAction> GetActionForApps(Transaction tran, List<int> appSids, string moduleId, int? imageId, int? preImageId)
		{
			// All joins are inner joins, so an issue appears only when its application, action,
			// action complexity, sticky application and complexity threshold rows all exist; the
			// module filter is the @moduleId parameter, image ids and sticky ids are written into
			// the text.
			string sql = String.Format(@"SELECT a.sticky_application_id_static, a.application_name_static, r.action_name_static, r.rag_static, r.action_rag_static, acc.name as action_complexity, app.complexity_rag
                        FROM [dbo].[repository_pivot_issue] r
                        INNER JOIN [dbo].[repository_pivot_issue_application] ri ON ri.pivot_issue_id_static = r.pivot_issue_id_static
                        INNER JOIN [dbo].[repository_application_summary] a ON a.application_summary_id_static = ri.application_summary_id_static
                        INNER JOIN [dbo].[act_action] ac ON ac.name = r.action_name_static
                        INNER JOIN [dbo].[act_action_complexity] acc ON acc.action_complexity_id = ac.action_complexity_id
                        INNER JOIN [dbo].[asm_sticky_application] ast ON ast.sticky_application_id = a.sticky_application_id_static
                        INNER JOIN [dbo].[asm_application_threshold_complexity] app ON app.application_id = ast.application_id
                    WHERE r.module_identifier_static = @moduleId AND r.pre_image_id_static {1} AND r.image_id_static {2} AND a.sticky_application_id_static in ({0})", string.Join(",", appSids.ToArray()), !preImageId.HasValue ? " IS NULL" : " = " + preImageId, !imageId.HasValue ? "IS NULL" : " = " + imageId);

			System.Data.Common.DbDataAdapter adapter = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
			tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
			tran.DBL_Transaction.Cmd.CommandText = sql;
			tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
			var moduleParameter = tran.DBL_Transaction.Cmd.CreateParameter();
			moduleParameter.ParameterName = "@moduleId";
			moduleParameter.Value = moduleId ?? string.Empty;
			tran.DBL_Transaction.Cmd.Parameters.Add(moduleParameter);
			adapter.SelectCommand = tran.DBL_Transaction.Cmd;
			var set = new DataSet();
			adapter.Fill(set);

            var dtb = set.Tables[0];
			var list = new List<ApplicationAction>();
			// One ApplicationAction per returned row, so an application with several issues
			// appears several times in the list.
			for (var i = 0; i < dtb.Rows.Count; i++)
			{
				var aa = new ApplicationAction
				{
					Id = (int)dtb.Rows[i]["sticky_application_id_static"],
					RAG = (int)dtb.Rows[i]["rag_static"],
					Complexity = (int)dtb.Rows[i]["complexity_rag"],
					ActionRAG = (int)dtb.Rows[i]["action_rag_static"],
					ActionComplexity = dtb.Rows[i]["action_complexity"].ToString(),
				};

				list.Add(aa);
			}

			return list;


		}

        /// <summary>
        /// Prices one application as the summed sub-action cost for the module and its merged
        /// modules plus testing and staging costs taken from the user's effort-calculator settings.
        /// The first query filters on the transient id derived from applicationId, the second on
        /// applicationId as given; rows whose image ids are NULL match as well as the requested
        /// pair.
        /// </summary>
        public static double FullApplicationCost(Transaction tran, User user, string moduleIdentifier,List<string> mergedModuleIdentifiers, int applicationId,int? preImageId, int? imageId)
        {
            string sql = @"select *  from repository_pivot_action pa
                        inner join repository_pivot_action_application paa ON pa.pivot_action_id_static = paa.pivot_action_id_static
                        inner join repository_application_summary pas ON pas.application_id_static = paa.application_summary_id_static
                        inner join act_sub_action sa ON sa.identifier = pa.sub_action_identifier_static
                        inner join act_action a ON a.identifier = pa.action_identifier_static
                        where pas.application_id_static = {0} AND (pa.pre_image_id_static {2} OR pa.pre_image_id_static is NULL) AND (pa.image_id_static {3} OR pa.image_id_static IS NULL) AND pa.module_identifier_static in ({1})";
            // Module identifiers are the merged list plus moduleIdentifier, deduplicated by Union,
            // each single-quoted with embedded quotes doubled: [m1, m2] plus m1 gives 'm1','m2'.
            sql = String.Format(sql, ApplicationId.BuildListFromInts(new List<int> { applicationId }, false)[0].GetTransient(tran), string.Join(",", mergedModuleIdentifiers.Union(new [] {moduleIdentifier}).Select(m => "'" + (m ?? string.Empty).Replace("'", "''") + "'").ToArray()), !preImageId.HasValue ? " IS NULL" : " = " + preImageId, !imageId.HasValue ? "IS NULL" : " = " + imageId);

            System.Data.Common.DbDataAdapter adapter = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
            tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
            tran.DBL_Transaction.Cmd.CommandText = sql;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            adapter.SelectCommand = tran.DBL_Transaction.Cmd;
            var set = new DataSet();
            adapter.Fill(set);

            int i;
            // DataTable.Compute returns DBNull when no rows match, whose empty string fails
            // TryParse, so costb becomes 0; a sum that is not a whole Int32 falls to 0 the same
            // way.
            string d = set.Tables[0].Compute("Sum(cost)", string.Empty).ToString();
            int costb = Int32.TryParse(d, out i) ? i : 0;

            sql = String.Format(@"select *  
							from [repository_assessment_action_{1}] raa
							where raa.application_id_static = {0} AND (raa.pre_image_id_static {2} OR raa.pre_image_id_static is NULL) AND (raa.image_id_static {3} OR raa.image_id_static IS NULL)", applicationId, (moduleIdentifier ?? string.Empty).Replace("]", "]]"), !preImageId.HasValue ? " IS NULL" : " = " + preImageId, !imageId.HasValue ? "IS NULL" : " = " + imageId);

            adapter = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
            tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
            tran.DBL_Transaction.Cmd.CommandText = sql;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            adapter.SelectCommand = tran.DBL_Transaction.Cmd;
            set = new DataSet();
            adapter.Fill(set);
            // complexity_static from the first assessment row picks the testing time: 0 simple, 5
            // normal, 10 complex, and any other value leaves costc at 0; with no row, Rows[0]
            // throws.
            var appProps = EffortCalculatorVariables.Build(user.GetSettings(EffortCalculatorVariables.SettingsName.ToList()));
            var complexity = (int)set.Tables[0].Rows[0]["complexity_static"];
            int costc = 0;

	        switch (complexity)
            {
                case 0:
                    costc = appProps.TimeTestingSimple;
                    break;
                case 5:
                    costc = appProps.TimeTestingNormal;
                    break;
                case 10:
                    costc = appProps.TimeTestingComplex;
                    break;
            }

            // By operator precedence this is costb + (costc / WorkingHoursPerDay) *
            // CostTesterStagerPerDay + (TimeStaging / WorkingHoursPerDay) * CostRemediatorPerDay,
            // e.g. costb 100, costc 16, 8 hours, tester rate 50, staging 8, remediator rate 40
            // give 100 + 2 × 50 + 1 × 40 = 240.
            double cost = costb + costc / appProps.WorkingHoursPerDay * appProps.CostTesterStagerPerDay + appProps.TimeStaging / appProps.WorkingHoursPerDay * appProps.CostRemediatorPerDay;

            return cost;
        }

        /// <summary>
        /// Only the sub-action cost part of FullApplicationCost, summed in SQL over the same joins
        /// and filters, without the testing and staging terms.
        /// </summary>
        public static int SimpleApplicationCost(Transaction tran, User user, string moduleIdentifier, List<string> mergedModuleIdentifiers, int applicationId, int? preImageId, int? imageId)
        {
            string sql = @"select SUM(sa.cost)  from repository_pivot_action pa
                        inner join repository_pivot_action_application paa ON pa.pivot_action_id_static = paa.pivot_action_id_static
                        inner join repository_application_summary pas ON pas.application_id_static = paa.application_summary_id_static
                        inner join act_sub_action sa ON sa.identifier = pa.sub_action_identifier_static
                        inner join act_action a ON a.identifier = pa.action_identifier_static
                        where pas.application_id_static = {0} AND (pa.pre_image_id_static {2} OR pa.pre_image_id_static is NULL) AND (pa.image_id_static {3} OR pa.image_id_static IS NULL) AND pa.module_identifier_static in ({1})";
            sql = String.Format(sql, ApplicationId.BuildListFromInts(new List<int> { applicationId }, false)[0].GetTransient(tran), string.Join(",", mergedModuleIdentifiers.Union(new[] { moduleIdentifier }).Select(m => "'" + (m ?? string.Empty).Replace("'", "''") + "'").ToArray()),
                !preImageId.HasValue ? " IS NULL" : " = " + preImageId, !imageId.HasValue ? "IS NULL" : " = " + imageId);

            System.Data.Common.DbDataAdapter adapter = tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
            tran.DBL_Transaction.Cmd = tran.DBL_Transaction.CreateCommand();
            tran.DBL_Transaction.Cmd.CommandText = sql;
            tran.DBL_Transaction.Cmd.CommandType = CommandType.Text;
            adapter.SelectCommand = tran.DBL_Transaction.Cmd;
            var set = new DataSet();
            adapter.Fill(set);

            int i;
            // A NULL sum from no matching rows becomes an empty string through ToString and fails
            // TryParse, so 0 is returned, as for any value that is not a whole Int32.
            var item = set.Tables[0].Rows[0][0].ToString();
            if (!Int32.TryParse(item, out i))
            {
                return 0;
            }

			return i;
        }

	}

}
