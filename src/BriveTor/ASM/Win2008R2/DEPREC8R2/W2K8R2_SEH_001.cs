/*
 * Lists, per application, files from a SQL query kept as a text resource for the current image's
 * operating system, with path, version, version number and a function name for each. MyView fills
 * the query's application id and OS id placeholders, runs it and maps each row.
 * ProcessApplications groups adjacent rows by application id into report cells. OSFamily gives the
 * fixed OS family name required by IImageRule.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008R2.DEPREC8R2
{
	internal class W2K8R2_SEH_001 : RulePropertiesImplementation, IImageRule
	{
		private class MyView : View<MyView>
		{
			public int? _application_id;
			public string _long_filename;
            public string _target_path;

            public string _version;
            public long? _version_number;
            public string _fname;


			public MyView() : base() { }

			/// <summary>
			/// Columns are read by position: application id, file name, target path, version,
			/// version number, function name. DBNull becomes null, and version number must be boxed
			/// as a 64-bit integer for the long? cast.
			/// </summary>
			protected new static MyView ObjectFactory(object[] aValues)
			{
				MyView ret = new MyView();
				int i = 0;
                ret._application_id = aValues[i] == DBNull.Value ? null : (int?)aValues[i];
                ret._long_filename = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                ret._target_path = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                ret._version = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
                ret._version_number = (aValues[++i] == DBNull.Value) ? null : (long?)aValues[i];
                ret._fname = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
				return ret;
			}

			protected new static void BindParams(Transaction aTran)
			{ 
			}

			protected override void Marshal(Transaction aTran) { }

			protected override void Unmarshal(Transaction aTran) { }

			public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
			{
				tran.CreateCommand();

				string sql = Common.Resource.GetStringResource("BriveTor.ASM.Win2008R2.DEPREC.SEH_001.sql");
                // Plain text replacement puts the caller's application id list and the current
                // image's OS id into the query.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                sql = sql.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());
				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = System.Data.CommandType.Text;

				return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
			}
		}

		public W2K8R2_SEH_001(RuleGroup rule_group)
			: base(rule_group)
			{
			}

		/// <summary>
		/// Returns without reporting when the query gives null or no rows. One Cell is reused: each
		/// time the application id changes, the finished group is written, then recycled and given
		/// the RAG again. The group still open at the end is written after the loop.
		/// </summary>
		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			MyView[] cell = MyView.RetrieveCplFiles(tran, caller);
			if (null == cell) return;
			if (cell.Length > 0)
			{
				CellFields mf = new CellFields();

				Cell c = null;

				CellFields msf = new CellFields();
				msf.Add("filename");
                msf.Add("target_path");
                msf.Add("version");
                msf.Add("version_number", ValueTypeEnum.Int64);
                // The _fname column is reported under function_name.
                msf.Add("function_name");
				Microcell mc = new Microcell(msf);
				int key = int.MaxValue;
                int app_id;
				foreach (MyView m in cell)
				{
                    // Value throws for a row with a null application id.
                    app_id = m._application_id.Value;
					if (key != app_id)
					{
						if (null != c)
						{
                            caller.Report.SetCell(tran, key, this.Parent.Identifier, this.Identifier, c, caller);
						}
						else
						{
							c = new Cell(mf);
						}
						c.Recycle();
						c.RAG = this.rag;
						key = app_id;
					}

                    mc["filename"] = m._long_filename;
                    mc["target_path"] = m._target_path;
                    mc["version"] = m._version;
                    mc["version_number"] = m._version_number;
                    mc["function_name"] = m._fname;

					c.Add(mc);
				}

                caller.Report.SetCell(tran, key, this.Parent.Identifier, this.Identifier, c, caller);
			}
		}

        public string OSFamily
        {
            get { return "Windows Server 2008 R2"; }
        }
	}
}
