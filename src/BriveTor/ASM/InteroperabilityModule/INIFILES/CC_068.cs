/*
 * Finds applications that conflict under rule CC_068 and turns the result into per-application
 * report cells plus stored application links. RetrieveConflicts runs an embedded SQL resource, and
 * ObjectFactory maps each row into a MyView. ProcessApplications walks the rows grouped by
 * application id, builds one Cell per application for caller.Report.SetCell and collects an id to
 * conflicting ids map. InteropCommon.ProcessConflicts then deletes this rule's existing links for
 * caller.ApplicationIDs and inserts one asm_application_link row per pair. GetHeaders and GetSQL
 * drive the expanded-details methods for a single application.
 */
using System;
using System.IO;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic;

namespace BriveTor.ASM.InteroperabilityModule.INIFILES
{
    internal class CC_068 : RulePropertiesImplementation
	{
        public CC_068(RuleGroup rule_group)
            : base(rule_group)
		{
		}

        /// <summary>
        /// Holds one conflict row; every field is set by ObjectFactory from the positional column
        /// values.
        /// </summary>
        private class MyView : View<MyView>
        {
            public int? _application_id = null;
            public int? _conflicting_application_id = null;
            public int? _count = null;
            public String _product_name;
            public String _version;
            public Int64? _version_number = null;
            public String _manufacturer;
            public String _source;

            /// <summary>
            /// Column order is fixed: 0 application id, 1 conflicting application id, 2 count, 3
            /// product name, 4 version, 5 version number, 6 manufacturer, 7 source; DBNull becomes
            /// null in each field.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView aMyview = new MyView();

                int count = 0;
                // The (int?) cast unboxes, so the column must hold exactly an int; a long or
                // decimal value throws InvalidCastException.
                aMyview._application_id = (aValues[count] == DBNull.Value ? (int?)null : (int?)aValues[count]); ++count;
                aMyview._conflicting_application_id = (aValues[count] == DBNull.Value ? (int?)null : (int?)aValues[count]); ++count;
                aMyview._count = (aValues[count] == DBNull.Value ? (int?)null : (int?)aValues[count]); ++count;
                aMyview._product_name = (aValues[count] == DBNull.Value ? (string)null : (string)aValues[count]); ++count;
                aMyview._version = (aValues[count] == DBNull.Value ? (string)null : (string)aValues[count]); ++count;
                aMyview._version_number = (aValues[count] == DBNull.Value ? (Int64?)null : (Int64?)aValues[count]); ++count;
                aMyview._manufacturer = (aValues[count] == DBNull.Value ? (string)null : (string)aValues[count]); ++count;
                aMyview._source = (aValues[count] == DBNull.Value ? (string)null : (string)aValues[count]);

                return aMyview;
            }

            protected static void BindParams(Transaction aTran)
            {
            }

            /// <summary>
            /// Empty like BindParams and Unmarshal, because the query binds no parameters and these
            /// rows are never written back.
            /// </summary>
            protected override void Marshal(Transaction aTran)
            {
            }

            protected override void Unmarshal(Transaction aTran)
            {
            }

            /// <summary>
            /// Executes the conflict query through View's asynchronous helper with the caller's
            /// callback and poll interval; a null return makes ProcessApplications stop early.
            /// </summary>
            public static MyView[] RetrieveConflicts(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                String sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.INIFILES.CC_068.sql");
                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;

                return (View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null));
            }
        }
        /// <summary>
        /// Relies on rows being grouped by application id. A new dictionary key is added on every
        /// change of id, so an id seen again after another one makes Dictionary.Add throw.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // retrieve the conflicts
            MyView[] records = MyView.RetrieveConflicts(tran, caller);

            // Returning here skips ProcessConflicts, so this rule's stored links are untouched; an
            // empty array still reaches it and removes them.
            if (records == null)
            {
                return;
            }

            //this is a mapping of the applications and their conflicts.
            // used to populate asm_application_link
            Dictionary<int, List<int>> conflicts = new Dictionary<int, List<int>>();

            // if there were conflicts, we have work to do
            if (records.Length > 0)
            {
                // get ready to build the report cells
                CellFields cfStubs = new CellFields();
                // Null until the first accepted row creates it from cfStubs, an empty field set;
                // the same object then serves every application.
                Cell cStubs = null;

                CellFields cf = new CellFields();
                cf.Add("conflicting_application_id");
                cf.Add("count");
                cf.Add("product_name");
                cf.Add("version");
                cf.Add("version_number", ValueTypeEnum.LongInt  );
                cf.Add("manufacturer");
                cf.Add("source");
                Microcell microcell = new Microcell(cf);

                // The starting value only has to differ from the first accepted id, so that row
                // always starts a cell; a real id of Int32.MaxValue would not.
                int previous_application_id = Int32.MaxValue;

                // flag needed to see if anything actually happens in this pass
                bool chunk_has_data = false;

                // loop thru all the conflicts found
                foreach (MyView myView in records)
                {
                    // A null application id makes .Value throw InvalidOperationException.
                    int application_id = myView._application_id.Value;

                    // Applications absent from caller.AppId2App get neither a microcell nor a
                    // link.
                    if (caller.AppId2App.ContainsKey(application_id))
                    {
                        // if current app does not equal previous app
                        if (!previous_application_id.Equals(application_id))
                        {
                            // set this flag to true - used below to see if we need to do anything on the last (if any) component record
                            chunk_has_data = true;

                            //add the listing for this application id to the conflicts list
                            conflicts.Add(application_id, new List<int>());



                            // store off the report cell
                            if (cStubs != null)
                            {
                                // Saves the cell for the previous id before it is recycled. Rows
                                // (5,7), (5,9), (8,7) give a cell for 5 with two microcells,
                                // written here when 8 arrives, and conflicts {5:[7,9], 8:[7]}.
                                caller.Report.SetCell(tran, previous_application_id, Parent.Identifier, Identifier, cStubs, caller);
                            }
                            else
                            {
                                cStubs = new Cell(cfStubs);
                            }

                            // then recylce
                            cStubs.Recycle();
                            // and set the appropriate flags
                            cStubs.RAG = rag;
                            // reset the component id
                            previous_application_id = application_id;
                        }

                        // update the microcell with new value
                        microcell["conflicting_application_id"] = myView._conflicting_application_id.ToString();
                        // A null count becomes an empty string through Convert.ToString, and a
                        // null conflicting id becomes an empty string through ToString.
                        microcell["count"] = Convert.ToString(myView._count);
                        microcell["product_name"] = myView._product_name;
                        microcell["version"] = myView._version;
                        microcell["version_number"] = myView._version_number;
                        microcell["manufacturer"] = myView._manufacturer;
                        microcell["source"] = myView._source;

                        // add this microcell to the report cell
                        cStubs.Add(microcell);


                        // .Value throws on a null conflicting id; repeats within one application
                        // are not removed.
                        conflicts[application_id].Add(myView._conflicting_application_id.Value);
                    }
                }

                // add the last row if any
                if (chunk_has_data)
                {
                    // No later change of id writes the final application's cell, so it is saved
                    // here; chunk_has_data being true also means cStubs exists.
                    caller.Report.SetCell(tran, previous_application_id, Parent.Identifier, Identifier, cStubs, caller);
                }
            }

            //after all this work, we need to make sure we get rid of any previous conflicts
            InteropCommon.ProcessConflicts(tran, caller, conflicts, "CC_068");
        }

        public string[] GetHeaders()
        {
            string[] headers = {"Current Component ID", "Current Component", "Shared Target Path",  "Shared Filename",
                                   "Shared Section",   "Shared Key", "Conflicting Product Name", "Conflicting Component ID",
                                    "Conflicting Component", "conflicting_application_id" };

            return headers;
        }

        /// <summary>
        /// Replaces {APPLICATION_ID} and {CONFLICTING_APP_IDS} in the expanded query as plain text.
        /// Application id 42 with [3, 7, 12] gives 42 and 3,7,12; an empty list gives an empty
        /// string.
        /// </summary>
        public string GetSQL(int appliction_id, List<int> conflicting_app_ids)
        {
            string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.INIFILES.CC_068.expanded.sql");
            String appIdString = Convert.ToString(appliction_id);
            String conflict_ids = "";
            foreach (int i in conflicting_app_ids)
            {
                String id = Convert.ToString(i);
                // The separator is added only once something is already in the string, so there is
                // no leading comma.
                if (!conflict_ids.Equals(""))
                {
                    conflict_ids = conflict_ids + "," + id;
                }
                else
                {
                    conflict_ids = id;
                }
            }

            sql = sql.Replace("{APPLICATION_ID}", appIdString);
            sql = sql.Replace("{CONFLICTING_APP_IDS}", conflict_ids);
            return sql;
        }


        /// <summary>
        /// Hands the ten headers, the filled query and this rule's Identifier to the base
        /// GetReportExpandedDetailsObj.
        /// </summary>
        public override BriveTor.ASM.BusinessLogic.Objects.ReportExpandedDetails GetRuleReportExpandedDetailsObj(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            String sql = GetSQL(appliction_id, conflicting_app_ids);
            BriveTor.ASM.BusinessLogic.Objects.ReportExpandedDetails reportObj = GetReportExpandedDetailsObj(tran, sql, headers, Identifier);
            return reportObj;
        }

        public override System.Xml.XmlDocument GetRuleReportExpandedDetailsXml(Transaction tran, int appliction_id, System.Collections.Generic.List<int> conflicting_app_ids)
        {
            string[] headers = GetHeaders();
            String sql = GetSQL(appliction_id, conflicting_app_ids);
            System.Xml.XmlDocument outXml = GetReportExpandedDetailsXml(tran, sql, headers, Identifier);
            return outXml;
        }
    }
}
