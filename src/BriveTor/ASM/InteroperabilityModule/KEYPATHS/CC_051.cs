/*
 * Turns the rows of an embedded conflict query into report cells for one key-path rule:
 * ProcessApplications gets rows from the nested MyView, builds one cell per application from
 * consecutive rows and passes the map of each application to its conflicting applications to
 * InteropCommon.ProcessConflicts under "CC_051". GetHeaders and GetSQL serve the two
 * expanded-detail overrides, which hand a second embedded query, with ids filled in, to the base
 * class.
 */
namespace BriveTor.ASM.InteroperabilityModule.KEYPATHS {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.ComponentModel;
    using BriveTor.ASM.BusinessLogic.Objects;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.DataLayer.EntityLayer;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using Reports = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using System.Xml;
    using BriveTor.ASM.Common.RuleModules;
    using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;

    /// <summary>
    /// Rule:   CC_051
    /// </summary>
    internal class CC_051 : RulePropertiesImplementation {
        public CC_051(RuleGroup rule_group) : base(rule_group) { }




		/// <summary>
		/// Rows must arrive grouped by application id: a cell is written only when the id changes,
		/// and an id that comes back after another id makes the dictionary Add below throw for a
		/// duplicate key.
		/// </summary>
		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller) {
		    MyView[] myViewList = MyView.RetrieveConflicts(tran, caller);
            // A null result ends the rule before ProcessConflicts, while an empty array still
            // reaches it with an empty map.
            if (myViewList == null)
                return;

            Dictionary<int, List<int>> aIntersectList = new Dictionary<int, List<int>>();

		    if (myViewList.Length > 0) {
		        Reports.CellFields aMyCellFields = new Reports.CellFields();
		        Reports.Cell aMyCell = null;

                Reports.CellFields aMyCellFieldsMicro = new Reports.CellFields();
                aMyCellFieldsMicro.Add("conflicting_application_id");
                aMyCellFieldsMicro.Add("count");
                aMyCellFieldsMicro.Add("product_name");
                aMyCellFieldsMicro.Add("version");
                aMyCellFieldsMicro.Add("version_number", Reports.ValueTypeEnum.NUMBER);
                aMyCellFieldsMicro.Add("manufacturer");
                aMyCellFieldsMicro.Add("source");
                Reports.Microcell aMyMicrocell = new Reports.Microcell(aMyCellFieldsMicro);

		        // int.MaxValue is a sentinel that makes the first accepted row count as a new
		        // application; first records whether any row was accepted at all.
		        int nPreviousAppId = int.MaxValue;
		        bool first = false;

		        foreach (MyView myView in myViewList) {
		            int appId = (int) myView._application_id;
                        
                    // Casting a null application id to int throws InvalidOperationException; rows
                    // whose application is not in caller.AppId2App add nothing to the cell or the
                    // map.
                    if (caller.AppId2App.ContainsKey(appId)) {

                        if (nPreviousAppId != appId) {
                            first = true;

                            aIntersectList.Add(appId, new List<int>());

                            // The finished cell of the previous application is written under
                            // nPreviousAppId; only on the first change is a cell created instead,
                            // and that one Cell is reused for every later application after
                            // Recycle.
                            if (aMyCell != null)
                                caller.Report.SetCell(tran, nPreviousAppId, Parent.Identifier, Identifier,
                                                      aMyCell, caller);
                            else
                                aMyCell = new Reports.Cell(aMyCellFields);

                            aMyCell.Recycle();
                            // Every cell gets the rag value inherited from the base class.
                            aMyCell.RAG = rag;

                            nPreviousAppId = appId;
                        }

                        // The single Microcell is refilled for each row and added to the current
                        // cell, so an application with three accepted rows gets three entries.
                        aMyMicrocell["conflicting_application_id"] =
                            myView._conflicting_application_id.ToString();
                        aMyMicrocell["count"] = Convert.ToString(myView._count);
                        aMyMicrocell["product_name"] = myView._product_name;
                        aMyMicrocell["version"] = myView._version;
                        aMyMicrocell["version_number"] = myView._version_number;
                        aMyMicrocell["manufacturer"] = myView._manufacturer;
                        aMyMicrocell["source"] = myView._source;

                        aMyCell.Add(aMyMicrocell);
                        // Example: rows (5, 7), (5, 9), (8, 7) as (application, conflicting
                        // application) give cells for 5 and 8 and the map {5: [7, 9], 8: [7]}.
                        aIntersectList[appId].Add((int)myView._conflicting_application_id);
                    }
		        }

		        // The loop never writes the last application's cell, so it is flushed here when at
		        // least one row was accepted.
		        if (first)
                    caller.Report.SetCell(tran, nPreviousAppId, Parent.Identifier, Identifier, aMyCell, caller);
            }
            InteropCommon.ProcessConflicts(tran, caller, aIntersectList, "CC_051");  
        }

        /// <summary>
        /// Seven captions, passed with the expanded query to the base class by both expanded-detail
        /// overrides.
        /// </summary>
        public string[] GetHeaders() {
            string[] headers = {                                
                                "Current Component ID",
                                "Current Component",
                                "Shared KeyPath",
                                "Conflicting Product Name",
                                "Conflicting Component ID",
                                "Conflicting Component",
                                "conflicting_application_id",
                               };
            return headers;
        }

        /// <summary>
        /// Fills the placeholders by plain text replacement: application 12 with conflicting ids
        /// [3, 4, 7] gives "12" and "3,4,7"; an empty list leaves an empty string where
        /// {CONFLICTING_APP_IDS} was.
        /// </summary>
        public string GetSQL(int appliction_id, List<int> conflicting_app_ids) {
            string strSQL = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.KEYPATHS.CC_051.expanded.sql");
            string appForwards = Convert.ToString(appliction_id);
            string conflicting_app_forwards = "";
            foreach (int app_id in conflicting_app_ids) {
                string conflict_id = Convert.ToString(app_id);
                if (!conflicting_app_forwards.Equals(""))
                {
                    conflicting_app_forwards += "," + conflict_id;
                }
                else {
                    conflicting_app_forwards = conflict_id;
                }
            }

            strSQL = strSQL.Replace("{APPLICATION_ID}", appForwards);
            strSQL = strSQL.Replace("{CONFLICTING_APP_IDS}", conflicting_app_forwards);

            return strSQL;
        }

        /// <summary>
        /// Builds the expanded details object for one application and its conflicting applications;
        /// the XML override below does the same through the base XML method.
        /// </summary>
        public override BriveTor.ASM.BusinessLogic.Objects.ReportExpandedDetails GetRuleReportExpandedDetailsObj(ASM.DataLayer.BaseLayer.Transaction tran, int appliction_id, List<int> conflicting_app_ids) {

            string[] headers = GetHeaders();
            string strSQL = GetSQL(appliction_id, conflicting_app_ids);
            ReportExpandedDetails report = base.GetReportExpandedDetailsObj(tran, strSQL, headers, base.Identifier);
            return report;
        }

        public override XmlDocument GetRuleReportExpandedDetailsXml(Transaction tran, int appliction_id, List<int> conflicting_app_ids) {
            string[] headers = GetHeaders();
            string strSQL = GetSQL(appliction_id, conflicting_app_ids);
            XmlDocument doc = base.GetReportExpandedDetailsXml(tran, strSQL, headers, base.Identifier);
            return doc;

        }

		/// <summary>
		/// Expandable view for Class: KEYPATHS, Rulegroup: KEYPATHS, CC_051</summary>
		class MyView: View<MyView> {
			/// <summary>
			/// ObjectFactory fills these from the query's columns by position, in the order
			/// declared here.
			/// </summary>
			public int? _application_id = null;
			public int? _conflicting_application_id = null;
			public int? _count = null;
			public string _product_name;
			public string _version;
			public long? _version_number = null;
			public string _manufacturer;
			public string _source;

			public MyView(): base() { }

			static protected MyView ObjectFactory(object[] aValues) {
				MyView aView = new MyView();
				int nFieldIndex = 0;
				// Each later field reads the next column through the pre-incremented index; DBNull
				// becomes null, any other value is unboxed to the exact type, so a column of
				// another type throws InvalidCastException.
				aView._application_id = aValues[nFieldIndex] == DBNull.Value ? (int?) null : (int?)(int)aValues[nFieldIndex];
				aView._conflicting_application_id = aValues[++nFieldIndex] == DBNull.Value ? (int?) null : (int?)(int)aValues[nFieldIndex];
				aView._count = aValues[++nFieldIndex] == DBNull.Value ? (int?) null : (int?)(int)aValues[nFieldIndex];
				aView._product_name = aValues[++nFieldIndex] == DBNull.Value ? (string) null : (string)aValues[nFieldIndex];
				aView._version = aValues[++nFieldIndex] == DBNull.Value ? (string) null : (string)aValues[nFieldIndex];
				aView._version_number = aValues[++nFieldIndex] == DBNull.Value ? (long?) null : (long?)(long)aValues[nFieldIndex];
				aView._manufacturer = aValues[++nFieldIndex] == DBNull.Value ? (string) null : (string)aValues[nFieldIndex];
				aView._source = aValues[++nFieldIndex] == DBNull.Value ? (string) null : (string)aValues[nFieldIndex];
				return aView;
			}

            /// <summary>
            /// The query takes no parameters, so these do nothing.
            /// </summary>
            static protected void BindParams(Transaction aTran) { }
            protected override void Marshal(Transaction aTran) { }
            protected override void Unmarshal(Transaction aTran) { }

			/// <summary>
			/// CreateCommand comes first so tran.Cmd exists before its text and type are set; the
			/// query then runs through AsynchExecuteAndConstructArray with the caller's SQL
			/// callback and poll interval.
			/// </summary>
			static public MyView[] RetrieveConflicts(Transaction tran, ReportDataGenerator caller) {
                tran.CreateCommand();
                string strSQL = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.KEYPATHS.CC_051.sql");
                tran.Cmd.CommandText = strSQL;

                tran.Cmd.CommandType = CommandType.Text;
                return MyView.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);

			}
		}
    }
}
