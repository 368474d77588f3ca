/*
 * Turns the flat rows of an embedded SQL resource into per-application report cells and a map from
 * each application to its conflicting application ids. RetrieveConflicts runs the query and
 * ObjectFactory types each row. ProcessApplications groups consecutive rows by application, saves
 * one cell per application and hands the map to InteropCommon.ProcessConflicts under the tag
 * "CC_051_NSPSNP". For drill-down, GetSQL fills a second, expanded SQL resource, and the two
 * expanded-details overrides pair that SQL with GetHeaders' labels for the base class to run.
 */
#region using

using System;
using System.Collections.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;
using Ruleq = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using Reportq = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using Rules = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using Entities = BriveTor.ASM.DataLayer.EntityLayer;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using BusinessObjects = BriveTor.ASM.BusinessLogic.Objects;

#endregion

namespace BriveTor.ASM.InteroperabilityModule.KEYPATHS
{
		/// <summary>
		/// Rule implementation that works through inherited members (Parent, Identifier, rag and
		/// the expanded-details helpers); it adds the choice of SQL resources, the report field
		/// layout and the conflict tag.
		/// </summary>
		class CC_051_NSPSNP : BriveTor.ASM.Common.RuleModules.RulePropertiesImplementation
		{


        public CC_051_NSPSNP(Ruleq.RuleGroup rule_group)
            : base(rule_group)
        {

        }

        /// <summary>
        /// Used by ProcessApplications
        /// </summary>
        private class MyView : View<MyView>
        {

            #region Fields

                // Object this class represents (View of)
                // None since it's constructed 

            #endregion

            #region Properties

                // VIEW PROPERTIES
                public System.Nullable<int> _application_id = null;
                /// <summary>
                /// One field per result column; the declaration order differs from the column order
                /// ObjectFactory reads, where count comes third, right after
                /// conflicting_application_id.
                /// </summary>
                public System.Nullable<int> _conflicting_application_id = null;
                public string _product_name = null;
                public string _version = null;
                public System.Nullable<int> _count = null;

                public System.Nullable<System.Int64> _version_number = null;
                public string _manufacturer = null;
                public string _source = null;

            #endregion

            #region Constructors

                public MyView() { }

            #endregion

            #region Methods

                /// Marshal DataReader values into Object
                protected static MyView ObjectFactory(Object[] aValues)
                {
                    // Reads the row by position, so the SQL must return these eight columns in
                    // this order: application id, conflicting application id, count, product name,
                    // version, version number, manufacturer, source; DBNull becomes null in each
                    // field.
                    MyView anObject = new MyView();

                    // Fill the complex type
                    int i = 0;
                    // Each cast is an unboxing or reference cast, so a column whose provider type
                    // is not exactly int (or long, or string further down) throws
                    // InvalidCastException instead of converting.
                    anObject._application_id =
                        (aValues[i] == System.DBNull.Value) ? new System.Nullable<int>() : (int)aValues[i];
                    anObject._conflicting_application_id =
                        (aValues[++i] == System.DBNull.Value) ? new System.Nullable<int>() : (int)aValues[i];
                    anObject._count =
                        (aValues[++i] == System.DBNull.Value) ? new System.Nullable<int>() : (int)aValues[i];
                    anObject._product_name = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                    anObject._version = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                    anObject._version_number =
                        (aValues[++i] == System.DBNull.Value) ? new System.Nullable<Int64>() : (Int64)aValues[i];
                    anObject._manufacturer = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];
                    anObject._source = (aValues[++i] == System.DBNull.Value) ? null : (string)aValues[i];

                    // Return the object
                    return anObject;
                }

                /// Bind SQL parameter to class fields
                protected static void BindParams(Transaction aTran)
                { 
                }

                /// Marshal Object
                protected override void Marshal(Transaction aTran)
                {
                }

                /// Unmarshal Object
                protected override void Unmarshal(Transaction aTran)
                {
                }

                /// <summary>
                /// Retrieve objects (all)
                /// </summary>
                public static MyView[] RetrieveConflicts(Transaction tran, Rules.ReportDataGenerator caller)
                {
                    // Create a new command
                    tran.CreateCommand();

                    // Create the SQL
                    System.String sql = Common.Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.KEYPATHS.CC_051_NSPSNP.sql");
                    
                    // Bind the SQL
                    tran.Cmd.CommandText = sql;
                    tran.Cmd.CommandType = System.Data.CommandType.Text;
                    
                    // Runs the command through the base View helper with the caller's
                    // SqlExecutingCallback and its poll interval; ProcessApplications treats a
                    // null return as nothing to do.
                    return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
                }

                #endregion

        }




        public override void ProcessApplications(Transaction tran, Rules.ReportDataGenerator caller)
        {

            #region Retrieve data

            MyView[] myResults = MyView.RetrieveConflicts( tran, caller);

            #endregion
            // A null result returns before ProcessConflicts is reached, whereas an empty array
            // still gets there below with an empty map.
            if (myResults == null)
            {
                return;
            }
            #region Process the 'flat' data

            // NOTE: This is a 'flat', aggregated data set
            Dictionary<int, List<int>> ruleOutputConflictsMap = new Dictionary<int, List<int>>();

            if (myResults.Length > 0)
            {
                // Create empty cell fields and the cell
                Reportq.CellFields cellFields = new Reportq.CellFields();
                Reportq.Cell cell = null;

                // Create collection of rule report fields
                Reportq.CellFields reportFields = new Reportq.CellFields();
                reportFields.Add("conflicting_application_id");
                reportFields.Add("count");
                reportFields.Add("product_name");
                reportFields.Add("version");
                reportFields.Add("version_number", BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.ValueTypeEnum.Int64);
                reportFields.Add("manufacturer");
                reportFields.Add("source");
                Reportq.Microcell reportFieldsMicrocell = new Reportq.Microcell(reportFields);

                // Int32.MaxValue is the no-application-yet marker, so the first accepted row with
                // any smaller id is seen as a change of application.
                int currentApp = Int32.MaxValue;
                bool is_there_anything_to_show_on_report = false;
                // Rows must arrive grouped by application id. For rows (app 5, conflict 9), (5,
                // 11), (8, 9): the first opens a cell for 5 and maps 5 to [9]; the second adds a
                // microcell and makes it [9, 11]; the third saves the cell for 5, reuses it for 8
                // and maps 8 to [9]; the cell for 8 is saved after the loop.
                foreach (MyView view in myResults)
                {
                    int current_app = (int)view._application_id;
                    // Rows whose application is not in caller.AppId2App are dropped whole: no
                    // microcell and no map entry.
                    if (caller.AppId2App.ContainsKey(current_app))
                    {
                        // If the current unit changes, save the cell an get a new one
                        if (currentApp != current_app)
                        {
                            is_there_anything_to_show_on_report = true;
                            // Dictionary.Add throws ArgumentException if an application id comes
                            // back after a different id, which is why rows must be contiguous per
                            // application.
                            ruleOutputConflictsMap.Add(current_app, new List<int>());
                            if (cell != null)
                            {
                                // Saves the finished cell under the previous application before
                                // the same Cell object is recycled for the new one.
                                caller.Report.SetCell(tran, currentApp, this.Parent.Identifier, this.Identifier, cell, caller);
                            }
                            else
                            {
                                cell = new Reportq.Cell(cellFields);
                            }

                            cell.Recycle();
                            cell.RAG = this.rag;
                            
                            currentApp = current_app;
                        }

                        // Add this Microcell
                        reportFieldsMicrocell["conflicting_application_id"] = view._conflicting_application_id.ToString();
                        // Convert.ToString on a null int? yields an empty string, while
                        // version_number is stored as the nullable Int64 itself to match the Int64
                        // type declared for that field.
                        reportFieldsMicrocell["count"] = Convert.ToString(view._count);
                        reportFieldsMicrocell["product_name"] = view._product_name;
                        reportFieldsMicrocell["version"] = view._version;
                        reportFieldsMicrocell["version_number"] = view._version_number;
                        reportFieldsMicrocell["manufacturer"] = view._manufacturer;
                        reportFieldsMicrocell["source"] = view._source;
                        cell.Add(reportFieldsMicrocell);
                        // The cast needs a non-null conflicting id; each accepted row appends one
                        // entry, so the list keeps row order and any duplicate ids the SQL
                        // returns.
                        ruleOutputConflictsMap[current_app].Add((int)view._conflicting_application_id);
                    }
                }
                // The loop saves a cell only when the next application starts, so the last one is
                // saved here; the flag stays false when every row was filtered out.
                if (is_there_anything_to_show_on_report)
                {
                    caller.Report.SetCell(tran, currentApp, this.Parent.Identifier, this.Identifier, cell, caller);
                }
            }
            // Runs for every non-null result, passing the map, possibly empty, with this rule's
            // tag.
            InteropCommon.ProcessConflicts(tran, caller, ruleOutputConflictsMap, "CC_051_NSPSNP");
            #endregion
        }



        /// <summary>
        /// Seven fixed labels in display order, passed with the expanded SQL to the base class by
        /// both expanded-details methods.
        /// </summary>
        public string[] GetHeaders()
        {

            string[] output; 
            output = new string[] {"Current Component ID", 
            "Current Component",
            "Shared KeyPath",
            "Conflicting Product Name",
            "Conflicting Component ID",
            "Conflicting Component",
            "conflicting_application_id"};


            return output;

        }
        /// <summary>
        /// Fills the expanded SQL template by text substitution: for application 12 and list [3,
        /// 7], {APPLICATION_ID} becomes 12 and {CONFLICTING_APP_IDS} becomes 3,7. An empty list
        /// substitutes an empty string, and a null list throws in the foreach.
        /// </summary>
        public string GetSQL(int appliction_id, List<int> conflicting_app_ids)
        {
            string sql = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.KEYPATHS.CC_051_NSPSNP.expanded.sql"); 

            string app_id = System.Convert.ToString( appliction_id);
            string conflicting_app_ids_string = "";
            foreach (int conflicitng_app in conflicting_app_ids)
            {
                string s_conflicting_app_id = System.Convert.ToString(conflicitng_app);
                if (!conflicting_app_ids_string.Equals(""))
                {
                    conflicting_app_ids_string = conflicting_app_ids_string + "," + s_conflicting_app_id;
                }
                else
                {
                    conflicting_app_ids_string = s_conflicting_app_id;
                }
            }
            sql = sql.Replace("{APPLICATION_ID}", app_id );
            sql = sql.Replace("{CONFLICTING_APP_IDS}", conflicting_app_ids_string);
            return sql;
            
        }
        /// <summary>
        /// this function gets the Expanded details for this rule 
        /// </summary>
        /// <param name="appliction_id">current application id</param>
        /// <param name="conflicting_app_ids">list of conflicting application id's</param>
        public override BusinessObjects.ReportExpandedDetails GetRuleReportExpandedDetailsObj(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] rule_headers =  GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);
            BusinessObjects.ReportExpandedDetails rule_details = this.GetReportExpandedDetailsObj(tran, sql, rule_headers, this.Identifier);
            return rule_details;
            
        }
        /// <summary>
        /// this function returns the Expanded details for this rule in XML format
        /// </summary>
        /// <param name="appliction_id">current application id</param>
        /// <param name="conflicting_app_ids">list of conflicting application id's</param>
        public override XmlDocument GetRuleReportExpandedDetailsXml(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] rule_headers = GetHeaders();
            string sql = GetSQL(appliction_id, conflicting_app_ids);
            XmlDocument rule_details = this.GetReportExpandedDetailsXml(tran, sql, rule_headers, this.Identifier);

            return rule_details;
        }

		}
}
