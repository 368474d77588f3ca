/*
 * Gathers the context a report request needs: user token, application SIDs, selected application
 * SIDs, customisation id, before and after image ids, and merged report identifiers. One
 * constructor takes these as plain values. The other reads them from a posted page, taking each
 * value first from the query string, then from posted form fields, then from session values, and
 * finally from the user's saved selection in the database. GetSelectedApps supplies that saved
 * selection, seeding it from sticky application rows when the user has none saved.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using System.Linq;
using System.Web.UI;
using System.Text;

namespace BriveTor.ASM.Common.BusinessLogic
{
    public class CommonReportData
    {
        public string FormToken { get; set; }
        /// <summary>
        /// Starts as the query string values, then gains FRMKEY_ keys that appear only in the
        /// posted form or the session.
        /// </summary>
        public NameValueCollection URL { get; private set; }
        public string FocusReportIdentifier { get; protected internal set; }
        public string Form_product { get; set; }
        public string FormModuleName { get; set; }

        public List<int> AppSIDs { get; set; }
        public List<int> SelectedAppSIDs { get; set; }

        public int? CustomisationID { get; private set; }

        public int? Pre_image_id { get; set; }
        public int? Post_image_id { get; set; }

        public List<string> MergedModuleIdentifiers { get; set; }

        internal int User_id { get; set; }
        /// <summary>
        /// Set only when FRMKEY_APP_SID holds a single non-empty value; otherwise it stays null.
        /// </summary>
        internal int? _query_app_sid = null;
        public string BaseURL { get; internal set; }

        // To support testing scenarios, this ctor takes primitive arguments rather than complicated objects
        public CommonReportData(string token, List<int> appSids, int? customisationSid, string baseUrl, NameValueCollection requestUrl, List<int> selectedAppSids, int? preImageId, int? postImageId)
        {
            User_id = 0;
            FocusReportIdentifier = null;
            Form_product = null;
            FormModuleName = null;

            FormToken = token;
            CustomisationID = customisationSid;
            BaseURL = baseUrl;
            URL = requestUrl.AllKeys.ToNameValueCollection(k => k, k => requestUrl[k]);

            AppSIDs = appSids;
            SelectedAppSIDs = selectedAppSids;
            Pre_image_id = preImageId;
            Post_image_id = postImageId;
        }

        public CommonReportData(Transaction transaction, Page postedPage, string baseUrl, int userId)
        {
            User_id = 0;
            CustomisationID = null;
            FocusReportIdentifier = null;
            URL = postedPage.Request.QueryString.AllKeys.ToNameValueCollection(k => k, k => postedPage.Request.QueryString[k]);
            Form_product = null;
            FormModuleName = URL["FRMKEY_MODULE_ID"];

            int app_sid;

            // When FRMKEY_APP_SID is missing or not a number, TryParse leaves 0, so AppSIDs starts
            // as [0] and stays that way when the key is absent.
            Int32.TryParse(URL["FRMKEY_APP_SID"], out app_sid);
            AppSIDs = new List<int> { app_sid };

            SelectedAppSIDs = null;
            BaseURL = baseUrl;

            FormToken = URL["FRMKEY_TOKEN"];
            // A missing token throws AccessViolationException. NameValueCollection joins repeated
            // keys with commas, so a token sent twice as a and b reads as "a,b" and is rejected
            // here; a repeated module id is rejected the same way.
            if (string.IsNullOrEmpty(FormToken))
            {
                throw new AccessViolationException("Unable to validate the caller identity, a user token is required.");
            }
            else if (FormToken.Contains(","))
            {
                throw new ArgumentException("Incorrect token value: " + FormToken);
            }

            FocusReportIdentifier = URL["FRMKEY_MODULE_ID"];
            // With no module id the rest is skipped, and SelectedAppSIDs, CustomisationID,
            // MergedModuleIdentifiers and both image ids stay null.
            if (FocusReportIdentifier == null)
                return;

            if (FocusReportIdentifier.Contains(","))
            {
                throw new ArgumentException("Incorrect module value: " + FocusReportIdentifier);
            }

            string selected_report_identifier = postedPage.Request.Params["FRMKEY_SELECTED_MODULE_ID"];
            // For the interoperability module, a selected module id from Request.Params takes its
            // place; Request.Params includes form values as well as query values.
            if (FocusReportIdentifier == "InteroperabilityRuleModule" && !string.IsNullOrEmpty(selected_report_identifier))
            {
                FocusReportIdentifier = selected_report_identifier;
            }

            // Fills Form_product and FormModuleName from the first rule module with this
            // identifier. If none matches, FormModuleName keeps its query string value.
            GetProductName(transaction, FocusReportIdentifier);
            
            //  let the form keys from the request overide the session and request vars
            string session_sid_list = string.Empty;

            if (URL["FRMKEY_APP_SID"] != null)
            {
                // Repeated identical values collapse, so "5,5" gives 5, but two different values
                // make Single throw. An empty value falls through to the list lookup below.
                var sid = URL["FRMKEY_APP_SID"].Split(',').Distinct().Single();
                if (!string.IsNullOrEmpty(sid)) {
                    _query_app_sid = int.Parse(sid);
                } else {
                    // The list comes from the first source that has one: query string
                    // FRMKEY_APP_SIDS (which is also saved to the session), then the session, then
                    // the posted form, then the user's saved database selection. Duplicates are
                    // skipped, so "3,3,8" gives [3, 8].
                    if (string.IsNullOrEmpty(URL["FRMKEY_APP_SIDS"]))
                    {
                        if (postedPage.Session["FRMKEY_APP_SIDS"] != null)
                        {
                            session_sid_list = postedPage.Session["FRMKEY_APP_SIDS"].ToString();
                        }

                    }
                    else
                    {
                        session_sid_list = URL["FRMKEY_APP_SIDS"];
                        postedPage.Session["FRMKEY_APP_SIDS"] = session_sid_list;
                    }

                    if (string.IsNullOrEmpty(session_sid_list))
                    {
                        session_sid_list = postedPage.Request.Form.Get("FRMKEY_APP_SIDS");
                    }

                    AppSIDs = new List<int>();
                    if (!string.IsNullOrEmpty(session_sid_list))
                    {
                        foreach (var i in session_sid_list.Split(','))
                        {
                            if (!AppSIDs.Contains(Convert.ToInt32(i)))
                                AppSIDs.Add((Convert.ToInt32(i)));
                        }
                    }
                    else
                        AppSIDs.AddRange(GetSelectedApps(transaction, userId));
                }
            }

            var selectedAppSIDsList = new List<int>();
            if (URL["FRMKEY_SELECTED_APP_SIDS"] != null)
            {
                // Empty entries and entries that do not parse are dropped, so "4,x,,9" gives [4,
                // 9].
                var selectedAppSIDs = (URL["FRMKEY_SELECTED_APP_SIDS"] ?? "").Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var value in selectedAppSIDs)
                {
                    int i;
                    if (Int32.TryParse(value, out i))
                    {
                        selectedAppSIDsList.Add(i);
                    }
                }
            }

            //  if this list is empty, take the default from the session
            if (!selectedAppSIDsList.Any())
            {
                selectedAppSIDsList = GetSelectedApps(transaction, userId);
            }

            // The database selection has already been tried, so the session list is used only when
            // that selection is also empty; the last branch asks the database once more.
            SelectedAppSIDs = new List<int>();
            if (selectedAppSIDsList.Any())
            {
                SelectedAppSIDs.AddRange(selectedAppSIDsList);
            }
            else if (!string.IsNullOrEmpty(session_sid_list))
            {
                foreach (var i in session_sid_list.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                {
                    SelectedAppSIDs.Add(Convert.ToInt32(i));
                }
            }
            else 
            {
                SelectedAppSIDs.AddRange(GetSelectedApps(transaction, userId));
            }

            CustomisationID = null;
            int cust_id;
            // A missing or non-numeric customisation leaves CustomisationID null.
            if (Int32.TryParse(URL["FRMKEY_CUSTOMISATION"], out cust_id))
                CustomisationID = cust_id;

            //Merged Reports
            List<string> merge_list;
            if (!string.IsNullOrEmpty(postedPage.Request.QueryString["FRMKEY_CHECKED_REPORTS"]))
            {
                string[] checked_reports = postedPage.Request.QueryString["FRMKEY_CHECKED_REPORTS"].Split(',');
                // Entries are trimmed but neither de-duplicated nor emptied out, so " A, B,,A"
                // gives A, B, an empty string and A.
                merge_list = checked_reports.Select(n => n.Trim()).ToList();
            }
            else
            {
                merge_list = new List<string>();
            }
            MergedModuleIdentifiers = merge_list;

            //Image comparison
            if (postedPage.Session["userSelectedImageId"] != null)
            {
                // The image ids come only from the session; without these keys both stay null.
                Post_image_id = ToNullableInt(postedPage.Session["userSelectedImageId"]);

            }

            if (postedPage.Session["userSelectedPreImageId"] != null)
            {
                Pre_image_id = ToNullableInt(postedPage.Session["userSelectedPreImageId"]);
            }

            //Add in any missing Form Keys that are in Request.Form but not in Request.QueryString
            foreach (var k in postedPage.Request.Form.AllKeys.Where(k => k.StartsWith("FRMKEY_")))
            {
                // Query string keys win over form keys, and the session loop below adds only keys
                // that are still missing. This gives query, then form, then session precedence.
                if (!URL.AllKeys.Contains(k))
                {
                    URL.Add(k, postedPage.Request.Form[k]);
                }
            }

            foreach (var k in postedPage.Session.Keys.OfType<string>().Where(k => k.StartsWith("FRMKEY_")))
            {
                if (!URL.AllKeys.Contains(k) && postedPage.Session[k] != null)
                {
                    string val = postedPage.Session[k].ToString();
                    URL.Add(k, val);
                }
            }
        }

        /// <summary>
        /// A boxed int is returned as is; anything else goes through its string form and the string
        /// ToNullableInt extension.
        /// </summary>
        static int? ToNullableInt(object obj)
        {
            if (obj == null)
                return null;
            if (obj is int)
                return (int)obj;

            return obj.ToString().ToNullableInt();
        }

        /// <summary>
        /// Joins ids with commas; for example, [1, 2, 3] gives "1,2,3" and an empty list gives an
        /// empty string.
        /// </summary>
        public static string MakeString(List<int> app_ids)
        {
            return string.Join(",", (from i in app_ids select i.ToString()).ToArray());
        }

        /// <summary>
        /// Replaces SelectedAppSIDs with a copy of the saved selection, but leaves it unchanged
        /// when that selection is empty.
        /// </summary>
        public void PopulateSelectedApps(Transaction tran, int userID)
        {
            List<int> selectedAppSIDs = GetSelectedApps(tran, userID);
            if (selectedAppSIDs.Any())
            {
                SelectedAppSIDs = new List<int>(selectedAppSIDs);
            }
        }

        /// <summary>
        /// Returns the user's saved selection from prod_product_user_selected_application. When
        /// none is saved, it collects the sticky ids of asm_sticky_application rows whose
        /// application_id is not NULL, overwrites the user's selection with them, and returns them.
        /// </summary>
        List<int> GetSelectedApps(Transaction tran, int userID)
        {
            string selected_sids = string.Empty;
            prod_setting e_prod_setting = new prod_setting();
            ClauseBuilder cb = new ClauseBuilder(e_prod_setting);

            //first look for the database
            string selectedAppList = new prod_product_user_selected_application().SelectedAppList(tran, userID, null);

            if (selectedAppList.Length == 0)
            {
                //if there is no database entry, load then store the sticky selection

                //Get the user sticky selection
                asm_sticky_application e_app = new asm_sticky_application();
                cb = new ClauseBuilder(e_app);

                var sticky_selection = e_app.LookupWhere(tran, cb.MakeClause("application_id", "is not", "NULL"));

                if (sticky_selection.Length > 0)
                {
                    StringBuilder sticky_sids = new StringBuilder();

                    foreach (asm_sticky_application sticky in sticky_selection)
                    {
                        // Each id is followed by a comma, and the trailing one is removed below;
                        // for example, ids 4 and 7 give "4,7," and then "4,7".
                        sticky_sids.Append(sticky.sticky_application_id + ",");
                    }

                    //remove trailing ,
                    sticky_sids.Remove(sticky_sids.Length - 1, 1);

                    //record the current sticky sids to the db
                    //Clear out what is currently in the db for the user
                    new prod_product_user_selected_application().OverwriteSelectedApps(tran, userID, sticky_sids.ToString(), null);
                    selected_sids = sticky_sids.ToString();
                }
            }
            else
            {
                //if there is a db entry, use it for the has value too
                selected_sids = selectedAppList;
            }

            return selected_sids.ToListOfInt();
        }

        /// <summary>
        /// Uses only the first matching module. With no match, Form_product and FormModuleName are
        /// left as they were.
        /// </summary>
        private void GetProductName(Transaction tran, string identifier)
        {

            //Get Product and Module Name
            asm_rule_module e_module = new asm_rule_module();
            ClauseBuilder cb = new ClauseBuilder(e_module);
            asm_rule_module[] modules = e_module.LookupWhere(tran, cb.MakeClause("identifier", "=", identifier));

            if (modules.Length != 0)
            {
                Form_product = modules[0].product;
                FormModuleName = modules[0].name;
            }
        }
    }
}
