/*
 * Finds conflicting applications with an embedded query, builds one report cell per application
 * from the returned rows and passes a map of each application id to its conflicting ids to
 * InteropCommon.ProcessConflicts as "CC_073_NSNP". Rows are consumed in order, and a single
 * reusable cell is written each time the application id changes and again after the loop. The
 * nested MyView runs the query asynchronously on the caller's transaction, and ObjectFactory fills
 * its fields from eight columns by position. For drill-down, GetSQL substitutes ids into a second
 * embedded query, which both expanded-details methods pair with GetHeaders.
 */
namespace BriveTor.ASM.InteroperabilityModule.TYPELIBS
{
  using System;
  using System.Collections.Generic;
  using BriveTor.ASM.DataLayer.BaseLayer;
  using BriveTor.ASM.Common.RuleModules;
  using BriveTor.ASM.Common;
  using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
  using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
  using BriveTor.ASM.DataLayer.EntityLayer;
  using BriveTor.ASM.BusinessLogic.Objects;

  using System.Xml;

  using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
  using RuleGroup = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup;
    /// <summary>
    /// This rule checks for TypeLib conflicts between applications which are considered to be NSNP (Non Shared 
    /// Non Private).  If they are an NSNP application, the rule checks for different versions of the same TypeLibID 
    /// AND language.
    /// </summary>
    internal class CC_073_NSNP : RulePropertiesImplementation
    {
        public CC_073_NSNP(RuleGroup rule_group)
            : base(rule_group)
        { }
        
        /// <summary>
        /// Relies on rows being grouped by application id. An id seen again after a different one
        /// would be added to dict twice, and Dictionary.Add throws ArgumentException.
        /// </summary>
        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
          MyView[] conflicts = MyView.RetrieveConflicts(tran, caller);

          // Null stops the method before ProcessConflicts, whereas an empty array still calls it
          // with an empty dictionary.
          if ( conflicts == null )
            return;

          // This will be used to log the conflicted applications
          Dictionary<int, List<int>> dict = new Dictionary<int, List<int>>();
          
          if( conflicts.Length > 0 )
          {
            // The outer cell has no columns; it only holds the microcells added per row.
            CellFields basecell_fields = new CellFields();

            Cell resTS = null;
            //these fields are reported per result
            CellFields res_fields = new CellFields();
            res_fields.Add("conflicting_application_id");
            res_fields.Add("count");
            res_fields.Add("product_name");
            res_fields.Add("version");
            res_fields.Add("version_number", ValueTypeEnum.IsVersionValue);
            res_fields.Add("manufacturer");
            res_fields.Add("source");
            // This one Microcell is refilled for every row before being added to the current cell.
            Microcell micro_summary = new Microcell(res_fields);

            // int.MaxValue means no group is open, so the first accepted row triggers the
            // group-start branch.
            int curr_id = int.MaxValue;

            // True once a row has passed the filter; it decides whether a last group remains to be
            // written.
            bool id_changed = false;

            foreach (MyView result in conflicts)
            {
              // A null application id makes Value throw InvalidOperationException.
              int id = result._application_id.Value;
              
              // Rows for applications absent from AppId2App are dropped without a cell or map
              // entry.
              if( caller.AppId2App.ContainsKey(id) )
              {
                // Example: ids 5, 5, 11 start group 5, add the second row to it, then write 5's
                // cell and begin 11 when 11 arrives.
                if (curr_id != id)
                {
                  //write dictionary as We will need to use existing_application_id to backtrack to application to conflict id
                  dict.Add( id, new List<int>());
                  id_changed = true;

                  // The previous group is written under the old curr_id before Recycle and before
                  // curr_id is updated, which keeps each cell under its own application. The Cell
                  // object itself is first created when the first group starts.
                  if( resTS != null )
                  {
                      caller.Report.SetCell(tran, curr_id, ((Identity)this.Parent).Identifier, this.Identifier, resTS, caller);
                  }
                  else
                  {
                    resTS = new Cell(basecell_fields);
                  }

                  resTS.Recycle();
                  resTS.RAG = this.rag;

                  curr_id = id;
                }

                // Missing ids or counts turn into empty strings instead of throwing.
                micro_summary["conflicting_application_id"] = result._conflicting_application_id.ToString();
                micro_summary["count"] = Convert.ToString(result._count);
                micro_summary["product_name"] = result._product_name;
                micro_summary["version"] = result._version;
                // The version number keeps its Int64? value, matching the IsVersionValue field
                // declaration.
                micro_summary["version_number"] = result._version_number;
                micro_summary["manufacturer"] = result._manufacturer;
                micro_summary["source"] = result._source;

                resTS.Add(micro_summary);

                // Throws on a null conflicting id. Repeated ids are appended again, not merged.
                dict[id].Add(result._conflicting_application_id.Value);
              }
            }

            // Writes the final open group, since no further id change follows it.
            if( id_changed )
              caller.Report.SetCell(tran, curr_id, ((Identity)this.Parent).Identifier, this.Identifier, resTS, caller);
          }

          InteropCommon.ProcessConflicts(tran, caller, dict, "CC_073_NSNP");
        }
        #region Get Expanded

    /// <summary>
    /// These drill-down captions travel with the expanded query to the base class.
    /// </summary>
    public string[] GetHeaders()
    {
        return new string[] 
            {"Current Component ID", 
            "Current Component", 
            "Current KeyPath", 
            "Shared TypeLib ID", 
            "Shared Language",  
            "Conflicting Product Name", 
            "Conflicting Component ID", 
            "Conflicting Component", 
            "Conflicting KeyPath", 
             "conflicting_application_id"};
    }
    
    /// <summary>
    /// Example: application 30 with conflicts [1, 4, 7] replaces every {APPLICATION_ID} with 30 and
    /// every {CONFLICTING_APP_IDS} with 1,4,7. An empty list gives an empty replacement.
    /// </summary>
    public string GetSQL(int appliction_id, List<int> conflicting_app_ids)
    {
      string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.TYPELIBS.CC_073_NSNP.expanded.sql");

      string curr_app_id_str = Convert.ToString(appliction_id);
      string conf_app_ids = "";
      foreach (int conf_id in conflicting_app_ids)
      {
        string curr = Convert.ToString(conf_id);
        // The first id goes in alone and later ones are prefixed with a comma, so the list never
        // begins or ends with one.
        if (!conf_app_ids.Equals(""))
          conf_app_ids += "," + curr;
        else
          conf_app_ids = curr;
      }

      sql = sql.Replace("{APPLICATION_ID}", curr_app_id_str);
      sql = sql.Replace("{CONFLICTING_APP_IDS}", conf_app_ids);
      return sql;
    }

    /// <summary>
    /// Shares headers and query with the XML variant; the base call chosen decides the result type.
    /// </summary>
    public override ReportExpandedDetails GetRuleReportExpandedDetailsObj(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
    {
      string[] headers = GetHeaders();
      string sql = GetSQL(appliction_id, conflicting_app_ids); 
      ReportExpandedDetails reExpandedDetails = base.GetReportExpandedDetailsObj(tran, sql, headers, this.Identifier);
      return reExpandedDetails;

    }
    
    public override XmlDocument GetRuleReportExpandedDetailsXml(Transaction tran, int appliction_id, List<int> conflicting_app_ids)
    {
      string[] headers = GetHeaders();
      string sql = GetSQL(appliction_id, conflicting_app_ids);
      XmlDocument xmlDoc = base.GetReportExpandedDetailsXml(tran, sql, headers, this.Identifier);
      return xmlDoc;

    }
    #endregion
        #region MyView

        // Nested class used to access the database
        private class MyView : View<MyView>
        {
          public string _product_name;
          public string _version;
          public string _manufacturer;
          public string _source;
          public Int32? _application_id = null;
          public Int32? _conflicting_application_id = null;
          public Int32? _count = null;
          public Int64? _version_number = null;
            
            public MyView()
                : base()
            { }

            /// <summary>
            /// Fixed positions: 0 application id, 1 conflicting id, 2 count, 3 product name, 4
            /// version, 5 version number, 6 manufacturer, 7 source. ++col moves to the next column
            /// before the DBNull check, so check and cast agree. Unboxing needs the exact CLR type,
            /// or InvalidCastException is thrown.
            /// </summary>
            protected static MyView ObjectFactory(object[] aValues)
            {
                MyView temp = new MyView();
                int col = 0;
                temp._application_id = (aValues[col] == DBNull.Value)
                                         ? new Int32?()
                                         : (Int32)aValues[col];

                temp._conflicting_application_id = (aValues[++col] == DBNull.Value)
                                         ? new Int32?()
                                         : (Int32)aValues[col];


                temp._count = (aValues[++col] == DBNull.Value)
                                         ? new Int32?()
                                         : (Int32)aValues[col];

                temp._product_name = (aValues[++col] == DBNull.Value)
                                         ? null
                                         : (String)aValues[col];

                temp._version = (aValues[++col] == DBNull.Value)
                                         ? null
                                         : (String)aValues[col];

                temp._version_number = (aValues[++col] == DBNull.Value)
                                         ? new Int64?()
                                         : (Int64)aValues[col];

                temp._manufacturer = (aValues[++col] == DBNull.Value)
                                         ? null
                                         : (String)aValues[col];


                temp._source = (aValues[++col] == DBNull.Value)
                                         ? null
                                         : (String)aValues[col];


                return temp;
            }

            /// <summary>
            /// These are empty because the retrieval takes no bound parameters.
            /// </summary>
            protected static void BindParams(Transaction aTran)
            { }

            protected override void Marshal(Transaction aTran)
            { }

            protected override void Unmarshal(Transaction aTran)
            { }

            #region Retrieve
            /// <summary>
            /// Puts the embedded query on a new command of the transaction and executes it
            /// asynchronously through the base class, passing the caller's callback and poll
            /// interval.
            /// </summary>
            public static MyView[] RetrieveConflicts(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();

                string sql = Resource.GetStringResource("BriveTor.ASM.InteroperabilityModule.TYPELIBS.CC_073_NSNP.sql");

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
            }
            #endregion
        } 
        #endregion


    }

}
