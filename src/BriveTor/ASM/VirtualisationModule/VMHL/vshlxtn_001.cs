/*
 * Turns the rows of an embedded SQL query into report cells, one cell per application, with one
 * microcell per row holding a location and a value. The nested view loads the query text, puts the
 * caller's application IDs into it, runs it and builds one view object per row.
 * ProcessApplications then walks those objects in order and groups them by application id. A group
 * ends when the id changes, so the rows for one application must arrive next to each other, and
 * the last group is written after the loop.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;


namespace BriveTor.ASM.VirtualisationModule.VMHL
{
    [AppVVersion(AppVVersion.NotUsed | AppVVersion.Version5 | AppVVersion.Version41 | AppVVersion.Version42 | AppVVersion.Version5High)]
    class VSHLXTN_001 : BriveTor.ASM.Common.RuleModules.RulePropertiesImplementation
    {
        /// <summary>
        /// Holds one result row; ObjectFactory fills only the id, target path and value fields.
        /// </summary>
        private class MyView : View<MyView>
        {
#pragma warning disable 0649
            public int? _application_id;
            public string _target_path;
            public string _version;
            public string _path;
            public string _value;
            public Nullable<long> _version_number;
#pragma warning restore 0649

            public MyView()
            { }

            protected static MyView ObjectFactory(object[] aValues)
            {
                int index = 0;

                MyView my_view = new MyView();
                // Values are read by position, so the query must return its columns in the order
                // id, target path, value; a database null becomes a C# null.
                my_view._application_id = (aValues[index] == DBNull.Value ? null : (int?)aValues[index]);
                my_view._target_path = (aValues[++index] == DBNull.Value ? null : (string)aValues[index]);
                my_view._value = (aValues[++index] == DBNull.Value ? null : (string)aValues[index]);


                return my_view;
            }

            protected static void BindParams(Transaction aTran)
            { }

            protected override void Marshal(Transaction aTran)
            { }

            protected override void Unmarshal(Transaction aTran)
            { }

            public static MyView[] RetrieveFiles(Transaction tran, ReportDataGenerator caller)
            {
                tran.CreateCommand();
                

                string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VMHL.VSHLXTN_001.sql");

                // The {APP_IDS} placeholder in the SQL text is replaced with the caller's
                // ApplicationIDs string as it stands, before the command text is set.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);

                tran.Cmd.CommandText =sql;

                tran.Cmd.CommandType = CommandType.Text;

                return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);

            }
        }

        public VSHLXTN_001(RuleGroup rule_group)
              : base(rule_group)
          {



          }

          public override void ProcessApplications(Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
          {
              MyView[] the_view = MyView.RetrieveFiles(tran, caller);

              // A null result ends the method without writing anything to the report.
              if (the_view == null)
              {
                  return;
              }

              if (the_view.Length > 0)
              {

                  CellFields cell_fields = new CellFields();
                  Cell cell = null;

                  CellFields micro_cell_fields = new CellFields();
                  micro_cell_fields.Add("location");
                  micro_cell_fields.Add("value");
                  Microcell micro_cell = new Microcell(micro_cell_fields);

                  // With this start value, the first row opens a new group whenever its id differs
                  // from int.MaxValue. Example: for ids 5, 5, 7 the cell is created at the first 5
                  // and gets both rows for 5. It is written when 7 arrives, and the cell for 7 is
                  // written after the loop.
                  int previous_id = int.MaxValue;

                  foreach (MyView s in the_view)
                  {
                      int c_id = (int)s._application_id;

                      if (previous_id != c_id)
                      {
                          if (cell != null)
                          {
                              caller.Report.SetCell(tran, previous_id, Parent.Identifier, Identifier, cell, caller);
                          }
                          else
                          {
                              // One Cell is created for the first group and then recycled for each
                              // later application rather than created again.
                              cell = new Cell(cell_fields);
                          }

                          cell.Recycle();
                          cell.RAG = rag;

                          previous_id = c_id;
                      }


                      // Doubled backslashes are collapsed, so @"C:\\Temp" is stored as @"C:\Temp";
                      // a null path stays null.
                      micro_cell["location"] = s._target_path != null ? s._target_path.Replace(@"\\",@"\") : null;
                      micro_cell["value"] = s._value;
                     


                      cell.Add(micro_cell);
                  }

                  // Writes the final application's cell, which no later id change inside the loop
                  // reaches.
                  if (cell != null && cell.MicrocellCount > 0)
                  {

                      caller.Report.SetCell(tran, previous_id, Parent.Identifier, Identifier, cell, caller);
                  }
              }

          }

        
    }
}
