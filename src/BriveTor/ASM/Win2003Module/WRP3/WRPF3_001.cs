/*
 * Reports, for each application, the files that an embedded SQL query returns for the current
 * image. Each file becomes one microcell holding its name, path, version, size and os_file value,
 * and also its removal fixes when WithFixes is true. ProcessApplications gets the rows from
 * MyView.RetrieveCplFiles and reuses one Cell and one Microcell for all of them. The cell is
 * handed to caller.Report.SetCell each time the application id changes, so rows of one application
 * must arrive next to each other.
 */
using System;
using System.Data;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.Common;
using BriveTor.MSI;

namespace BriveTor.ASM.Win2003Module.WRP3 {
	/// <summary>
	/// File version compare - WFP interrogation microcell
	/// </summary>
	class WRPF3_001 : RulePropertiesImplementation, IImageRule {
		public WRPF3_001(RuleGroup rule_group) : base(rule_group) {
		}

		// the query of the files (the modules that take this rule for their Windows read their own)
		protected virtual string SqlResource {
			get { return "BriveTor.ASM.Win2003Module.WRP.WRPF3_001.sql"; }
		}

		// whether the microcells carry the fixes (a module that reports the files without them says so)
		protected virtual bool WithFixes {
			get { return true; }
		}

		#region Public Interface
		/// <summary>
		/// Construct the cell using information from SQL database. 
		/// </summary>
		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller) {
            MyView[] views = MyView.RetrieveCplFiles(tran, caller, SqlResource);

            // A null array ends the method without reporting anything; an empty array passes this
            // test and is stopped by the length test below.
            if (views == null)
                return;

			if (views.Length > 0) {
				CellFields byrow = new CellFields();
				Cell cell = null;

				CellFields abyrow = new CellFields();
				abyrow.Add(name: "filename");
				abyrow.Add(name: "path");
				abyrow.Add(name: "version");
				abyrow.Add(name: "version_number", displayFormat: BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.ValueTypeEnum.Int64);
				abyrow.Add(name: "filesize", displayFormat: BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.ValueTypeEnum.Int32);
				abyrow.Add(name: "os_file");
				// The fix fields are added to the layout only here, so StoreFixes below runs under
				// the same WithFixes test and writes only into fields that exist.
				if (WithFixes)
					PrepareMicroCellFieldsForFixes(abyrow);

                BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Microcell au = new BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Microcell(abyrow);
				// This start value makes the first row take the new-application branch, unless
				// that row's id is itself int.MaxValue.
				int prevappid = int.MaxValue;
				foreach (MyView myview in views) {
					// .Value throws InvalidOperationException when the row's application id column
					// was NULL.
					int applicationid = myview._application_id.Value;

					if (prevappid != applicationid) {
						// On the first row no cell exists yet, so one is created. On a later
						// change of id, the previous application's cell is stored under prevappid
						// and then recycled. For ids 5, 5, 7, the cell for 5 is stored when the
						// first 7 arrives.
						if (cell != null)
                            caller.Report.SetCell(tran, prevappid, Parent.Identifier, Identifier, cell, caller);
                        else
							cell = new Cell(byrow);

						cell.Recycle();
						cell.RAG = rag;
						prevappid = applicationid;
					}

					au["filename"] = myview._long_filename;
					au["path"] = myview._path;
					au["version"] = myview._version;
					au["version_number"] = myview._version_number;
					// Unlike version_number, filesize is read with .Value, so a NULL size column
					// throws here.
					au["filesize"] = myview._filesize.Value;
					au["os_file"] = myview._os_file;
					if (WithFixes)
						StoreFixes(au, WRP_Common.generate_fileremove_fixes(myview._file, myview._component));

					cell.Add(au);
				}

                // This stores the last application's cell, which the loop never hands over. It is
                // reached only when there is at least one row, so prevappid holds a real id.
                caller.Report.SetCell(tran, prevappid, Parent.Identifier, Identifier, cell, caller);
			}
		}

		public string OSFamily {
			get { return "Windows Server 2003"; }
		}
		#endregion

		#region Private Classes
		/// <summary>
		/// The DB View class
		/// </summary>
		private class MyView : View<MyView> {
			public string _file;
			public string _component;
			public string _long_filename;
			public string _version;
			public string _path;
			public string _os_file;
			public int? _application_id = null;
			public long? _version_number = null;
			public int? _filesize = null;
			/// <summary>
			/// Reads a row by position: application id, file, component, long file name, version,
			/// version number, path, file size, os_file. Because n is pre-incremented, the query's
			/// column order must match this order. DBNull becomes null, and the casts need int,
			/// long and int columns exactly.
			/// </summary>
			protected static MyView ObjectFactory(object[] aValues) {
				MyView lView = new MyView();
				int n = 0;
				lView._application_id = (int?)(aValues[n] != DBNull.Value ? (int)aValues[n] : (int?)null);
				lView._file = (aValues[++n] != DBNull.Value ? (string)aValues[n] : null);
				lView._component = (aValues[++n] != DBNull.Value ? (string)aValues[n] : null);
				lView._long_filename = (aValues[++n] != DBNull.Value ? (string)aValues[n] : null);
				lView._version = (aValues[++n] != DBNull.Value ? (string)aValues[n] : null);
				lView._version_number = (long?)(aValues[++n] != DBNull.Value ? (long)aValues[n] : (long?)null);
				lView._path = (aValues[++n] != DBNull.Value ? (string)aValues[n] : null);
				lView._filesize = (int?)(aValues[++n] != DBNull.Value ? (int)aValues[n] : (int?)null);
				lView._os_file = (aValues[++n] != DBNull.Value ? (string)aValues[n] : null);
				return lView;
			}
			protected static void BindParams(Transaction aTran) {
			}
			protected override void Marshal(Transaction aTran) {
			}
			protected override void Unmarshal(Transaction aTran) {
			}

            /// <summary>
            /// Retrieve the files in the CPL folder
            /// </summary>
            /// <param name="tran"></param>
            /// <param name="caller"></param>
            /// <returns></returns>
            public static MyView[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller, string sql_resource)
            {
                tran.CreateCommand();
                string sql = BriveTor.ASM.Common.Resource.GetStringResource(sql_resource);
                // The placeholders are replaced as plain text: {APP_IDS} with the caller's
                // application id list and {OS_ID} with the current image's OS id.
                sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
                sql = sql.Replace("{OS_ID}", caller.CurrentImage.OSid.ToString());

                tran.Cmd.CommandText = sql;
                tran.Cmd.CommandType = CommandType.Text;
                return AsynchExecuteAndConstructArray(tran, 
							caller.SqlExecutingCallback, 
							caller.SqlExecutingCallbackPollInterval);
            }
        }
		#endregion
    }
}
