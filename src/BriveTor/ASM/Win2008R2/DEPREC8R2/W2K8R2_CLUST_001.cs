/*
 * Reports, per application, rows from an embedded SQL resource that pair a file with a function
 * name. MyView runs the query scoped to the caller's application IDs and maps six columns by
 * position. ProcessApplications groups consecutive rows by application ID into one cell. It writes
 * each cell to the report when the ID changes and again after the last row.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008R2.DEPREC8R2
{
	internal class W2K8R2_CLUST_001 : RulePropertiesImplementation 
	{
		class MyView : View<MyView>
		{
			protected static MyView ObjectFactory(object[] aValues)
			{
				MyView v = new MyView();

				int ordinal = 0;

				// Expected column order is application ID, long file name, target path, version,
				// version number, function name; reordering the SELECT in the resource without
				// changing these lines would put values in the wrong fields.
				v._application_id = aValues[ordinal] == DBNull.Value ? (int ? )null : (int)(aValues[ordinal]);
				v._long_filename = aValues[++ordinal] == DBNull.Value ? (string)null : (string)(aValues[ordinal]);
				v._target_path = aValues[++ordinal] == DBNull.Value ? (string)null : (string)(aValues[ordinal]);
				v._version = aValues[++ordinal] == DBNull.Value ? (string)null : (string)(aValues[ordinal]);
				v._version_number = aValues[++ordinal] == DBNull.Value ? (long ? )null : (long)(aValues[ordinal]);
				v._fname = aValues[++ordinal] == DBNull.Value ? (string)null : (string)(aValues[ordinal]);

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
			public string _long_filename;
			public string _target_path;
			public string _version;
			public long ? _version_number = null;
			public string _fname;

			public static MyView[] RetrieveLockObjects(Transaction tran,ReportDataGenerator caller)
            {
				tran.CreateCommand();
				string sql = Resource.GetStringResource("BriveTor.ASM.Win2008R2.DEPREC.CLUST_001.sql");
				// Placeholder replacement is textual, so ApplicationIDs goes into the SQL as
				// given.
				sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = System.Data.CommandType.Text;
				
			    return View<MyView>.AsynchExecuteAndConstructArray(tran,caller.SqlExecutingCallback,caller.SqlExecutingCallbackPollInterval,null);               
            }
		}
        public W2K8R2_CLUST_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			//Get list of applications with impacted functions in them.
			MyView[] views = MyView.RetrieveLockObjects(tran,caller); if(views == null) return;
            //Construct report from evidence on those applications
            if(views.Length >0)
            {
                //cell fileds description
                CellFields fdesc = new CellFields();
                // cell is created once on the first row and then reused for every application
                // through Recycle after each write.
                Cell cell = null;


				CellFields fields_def = new CellFields();
				fields_def.Add("filename");
				fields_def.Add("target_path");
				fields_def.Add("version");
				fields_def.Add("version_number",ValueTypeEnum.Int64);
				fields_def.Add("name");//function name
				Microcell microcell = new Microcell(fields_def);

				// int.MaxValue is only a start marker; the first row always differs from it and
				// opens a group.
				int last_id = int.MaxValue;

				foreach(MyView view in views)
				{
					int id = view._application_id.Value;

                    // For rows with IDs 2, 2, 4, the cell for 2 gets two microcells and is written
                    // when 4 arrives; 4 is written by the call after the loop.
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

					// The report field filename takes the long file name column.
					microcell["filename"] = view._long_filename;
					microcell["target_path"] = view._target_path;
					microcell["version"] = view._version;
					microcell["version_number"] = view._version_number;
					microcell["name"] = view._fname;

					cell.Add(microcell);
				}
                // views has at least one row here, so last_id holds a real ID and cell exists.
                caller.Report.SetCell(tran,last_id,Parent.Identifier,Identifier,cell,caller);
            }
        }
    }

}
