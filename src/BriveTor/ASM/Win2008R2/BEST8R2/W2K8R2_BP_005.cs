/*
 * Lists, for each application in the caller's set, the file rows returned by an embedded SQL
 * resource. MyView executes the query and maps each row by column position. ProcessApplications
 * groups consecutive rows with the same application ID into one cell. It writes each cell to the
 * report when the ID changes and once more after the loop. No row is filtered out before it is
 * added.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using System;

namespace BriveTor.ASM.Win2008R2.BEST8R2
{
	internal class W2K8R2_BP_005 : RulePropertiesImplementation 
	{
		class MyView : View<MyView>
		{
			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView v = new MyView();

				int ordinal = 0;

				// Column order must be application ID, filename, target path, version, version
				// number; the last is read as a 64-bit integer, and a database null leaves it
				// null.
				v._application_id = aValues[ordinal] == DBNull.Value ? (int ? )null : (int)(aValues[ordinal]);
				v._filename = aValues[++ordinal] == DBNull.Value ? (string)null : (string)(aValues[ordinal]);
				v._targetpath = aValues[++ordinal] == DBNull.Value ? (string)null : (string)(aValues[ordinal]);
				v._version = aValues[++ordinal] == DBNull.Value ? (string)null : (string)(aValues[ordinal]);
				v._version_number = aValues[++ordinal] == DBNull.Value ? (long ? )null : (long)(aValues[ordinal]);
				return v;
			}
			protected static void BindParams(Transaction aTran)
			{
			}
			protected override void Marshal(Transaction aTran)
			{
			}
			protected override void Unmarshal(Transaction aTran)
			{
			}
			public int? _application_id = null;
			public string _filename;
			public string _targetpath;
			public string _version;
			public long ? _version_number = null;

			public static MyView[] RetrieveSignedFiles(Transaction tran,ReportDataGenerator caller)
			{
				tran.CreateCommand();
				string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.BEST.BP_005.sql");
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = System.Data.CommandType.Text;
				
			    return View<MyView>.AsynchExecuteAndConstructArray(tran,caller.SqlExecutingCallback,caller.SqlExecutingCallbackPollInterval,null);               
			}
		}
        public W2K8R2_BP_005(RuleGroup rule_group)
            : base(rule_group)
        {
        }

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			MyView[] views =  MyView.RetrieveSignedFiles(tran,caller); if(views == null) return;
            if(views.Length >0)
            {
                CellFields fdesc = new CellFields();
                Cell cell = null;

				CellFields fields_def = new CellFields();
				fields_def.Add("filename");
				fields_def.Add("target_path");
                fields_def.Add("version");
                fields_def.Add("version_number",ValueTypeEnum.Int64);
				Microcell microcell = new Microcell(fields_def);

				// int.MaxValue means no group is open yet, so the first row always opens one.
				int last_id = int.MaxValue;

				foreach(MyView view in views)
				{
					// A null application ID makes .Value throw and stops the rule.
					int id = view._application_id.Value;

                    // Rows of one application must be adjacent: if IDs alternate, such as 3, 5, 3,
                    // the cell for 3 is written twice, each time with only its own run of rows.
                    if(last_id != id)
                    {
                        if(cell != null)
                        {
                            caller.Report.SetCell(tran,last_id,Parent.Identifier,Identifier,cell,caller);
                        }
                        else
                        {
                            cell = new Cell(fdesc);
                        }
                        cell.Recycle();
                        cell.RAG = rag;

                        last_id = id;
                    }

					microcell["filename"] = view._filename;
					microcell["target_path"] = view._targetpath;
					microcell["version"] = view._version;
					microcell["version_number"] = view._version_number;

					cell.Add(microcell);
				}
                // This unconditional final write is reached only when views has at least one row,
                // so last_id has been set to a real ID and cell has been created.
                caller.Report.SetCell(tran,last_id,Parent.Identifier,Identifier,cell,caller);
            }
        }
    }

}
