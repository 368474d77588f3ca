/*
 * Reports ODBC driver lines found in application files for App-V 5 rules. A SQL resource, scoped
 * to the selected application ids, loads each file's bytes and metadata as BinaryView rows.
 * ProcessApplications reads each file as ASCII text, line by line, and stops at the first line
 * that names one of seven known drivers. It adds one microcell per matching file to a Cell for
 * that file's application. A cell is written to the report when the application id changes and
 * once more after the last row, so rows of one application must arrive consecutively.
 */
using System;
using System.Text;
using System.Data;
using System.Text.RegularExpressions;
using System.IO;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Attributes;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.VirtualisationModule.VOS
{
	[AppVVersion(AppVVersion.AppV5_X)]
	internal class VODBC_001 : RulePropertiesImplementation
	{
		/// <summary>
		/// Set per file only when a driver line was found, and reset before each file.
		/// </summary>
		bool bCon;
		StringReader sReaderIniFile;

		public VODBC_001(RuleGroup rule_group) : base(rule_group)
		{
		}

		internal class BinaryView : View<BinaryView>
		{
			public System.Nullable<System.Int32> _application_id = null;
			public System.Nullable<System.Int32> _fileinfo_id = null;
			public string _filename;
			public System.Nullable<System.Int32> _filedata_id = null;
			public byte[] _binary;
			public string _target_path;
			public System.Nullable<System.Int32> _filesize = null;

			public BinaryView()
			{
			}

			/// <summary>
			/// Reads columns by position in this order: application id, fileinfo id, filename,
			/// binary, filedata id, target path, filesize. The binary comes before filedata id,
			/// unlike the field order, so the SQL column order must match this. Each DBNull becomes
			/// null.
			/// </summary>
			protected static BinaryView ObjectFactory(System.Object[] aValues)
			{
				BinaryView res = new BinaryView();
				int i = 0;
				res._application_id = (aValues[i] == DBNull.Value) ? null : (System.Nullable<System.Int32>)aValues[0];
				res._fileinfo_id = (aValues[++i] == DBNull.Value) ? null : (System.Nullable<System.Int32>)aValues[i];
				res._filename = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
				res._binary = (aValues[++i] == DBNull.Value) ? null : (byte[])aValues[i];
				res._filedata_id = (aValues[++i] == DBNull.Value) ? null : (System.Nullable<System.Int32>)aValues[i];
				res._target_path = (aValues[++i] == DBNull.Value) ? null : (string)aValues[i];
				res._filesize = (aValues[++i] == DBNull.Value) ? null : (System.Nullable<System.Int32>)aValues[i];
				return res;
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

			/// <summary>
			/// The lock on the type serializes all callers of this retrieval across instances.
			/// </summary>
			public static BinaryView[] RetrieveBinaryView(Transaction tran, ReportDataGenerator caller)
			{
				lock (typeof(BinaryView))
				{
					tran.CreateCommand();
					string sql = Resource.GetStringResource("BriveTor.ASM.VirtualisationModule.VOS.ODBC_001.sql");
					// The placeholder is replaced with the caller's id list as raw text, so
					// ApplicationIDs must already be valid inside the SQL.
					sql = sql.Replace("{APP_IDS}", caller.ApplicationIDs);
					tran.Cmd.CommandText = sql;
					tran.Cmd.CommandType = CommandType.Text;
					// Execution goes through the caller's callback at its poll interval. A null
					// result makes ProcessApplications return without reporting.
					BinaryView[] res = View<BinaryView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
					return res;
				}
			}
		}



		public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
		{
			string str_IniFile;
			// The initial label is never reported, because bCon becomes true only on a branch that
			// also sets the label.
			string ConnectionLine = "SQL connection string";
			string all_lines;

			
			// The order of the checks below decides the label. For example, "Driver = SQL Server
			// Native Client" matches the SQL Server pattern before the Native Client one is tried.
			// The Native Client pattern needs "SQL Native Client" directly after the equals sign.
			// All patterns ignore case and allow spaces around "=".
			Regex my_mysqlregex    = new Regex(@"^\s*Driver\s*=\s*mysql",               RegexOptions.IgnoreCase);
            Regex my_sqlregex      = new Regex(@"^\s*Driver\s*=\s*SQL Server",          RegexOptions.IgnoreCase);
            Regex my_sqlnativeregex = new Regex(@"^\s*Driver\s*=\s*SQL Native Client",   RegexOptions.IgnoreCase);
            Regex my_ibmregex      = new Regex(@"^\s*Driver\s*=\s*IBM DB2 ODBC",        RegexOptions.IgnoreCase);
            Regex my_sybaseregex   = new Regex(@"^\s*Driver\s*=\s*SYBASE ASE ODBC Driver",RegexOptions.IgnoreCase);
            Regex my_informixregex = new Regex(@"^\s*Driver\s*=\s*Informix",            RegexOptions.IgnoreCase);
            Regex my_oracleregex   = new Regex(@"^\s*Driver\s*=\s*Microsoft ODBC.+for Oracle",     RegexOptions.IgnoreCase);
            Match my_matches;

			BinaryView[] ini_files = BinaryView.RetrieveBinaryView(tran, caller);
			if (ini_files == null)
				return;

			CellFields fields = new CellFields();
			Cell cell = null;
			// Each microcell records one matched file: its name, path, size, driver label and the
			// whole matching line.
			CellFields ini_fields = new CellFields();
			ini_fields.Add("filename");
			ini_fields.Add("target_path");
			ini_fields.Add("filesize", ValueTypeEnum.IntegerType);
			ini_fields.Add("ODBC_type");
			ini_fields.Add("connection_string");
			Microcell ini_mc = new Microcell(ini_fields);
			// Acts as a "no application yet" marker, so the first matching file always starts a
			// cell unless its id is Int32.MaxValue.
			int app_id = Int32.MaxValue;
			foreach (BinaryView file in ini_files)
			{
				bCon = false;
				if (file._binary != null)
				{
					// ASCII decoding turns any byte above 127 into '?', which is acceptable for
					// plain driver names.
					str_IniFile = UTF8Encoding.ASCII.GetString(file._binary);
					sReaderIniFile = new StringReader(str_IniFile);
					while ((all_lines = sReaderIniFile.ReadLine()) != null)
					{
						
						// Skips ini comment lines, which start with optional whitespace then ';',
						// and empty lines. A whitespace-only line is still tested and simply
						// matches nothing.
						if (!Regex.IsMatch(all_lines,@"^\s*;") && all_lines.CompareTo("") != 0)
						{
							my_matches = my_mysqlregex.Match(all_lines);
                            if (my_matches.Success)
                            {
                                ConnectionLine = "MySQL Connection string";
                                bCon = my_matches.Success;
                                // Leaving the loop with break keeps the matching line in
                                // all_lines, which is later stored as the connection string.
                                // Without a match the loop ends with all_lines null and bCon
                                // false.
                                break;
                            }
                            else
                            {
                                my_matches = my_sqlregex.Match(all_lines);
                                if (my_matches.Success)
                                {
                                    ConnectionLine = "SQL Server Connection string";
                                    bCon = my_matches.Success;
                                    break;
                                }
                                else
                                {
                                    my_matches = my_sqlnativeregex.Match(all_lines);
                                    if (my_matches.Success)
                                    {
                                        ConnectionLine = "SQL Server 2005 Connection string";
                                        bCon = my_matches.Success;
                                        break;
                                    }
                                    else
                                    {
                                        my_matches = my_ibmregex.Match(all_lines);
                                        if (my_matches.Success)
                                        {
                                            ConnectionLine = "IBM Connection string";
                                            bCon = my_matches.Success;
                                            break;
                                        }
                                        else
                                        {
                                            my_matches = my_sybaseregex.Match(all_lines);
                                            if (my_matches.Success)
                                            {
                                                ConnectionLine = "Sybase Connection string";
                                                bCon = my_matches.Success;
                                                break;
                                            }
                                            else
                                            {
                                                my_matches = my_informixregex.Match(all_lines);
                                                if (my_matches.Success)
                                                {
                                                    ConnectionLine = "Informix Connection string";
                                                    bCon = my_matches.Success;
                                                    break;
                                                }
                                                else
                                                {
                                                    my_matches = my_oracleregex.Match(all_lines);
                                                    if (my_matches.Success)
                                                    {
                                                        ConnectionLine = "Oracle Connection string";
                                                        bCon = my_matches.Success;
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                    }
                                    
                                }

                            }
						}
					}
					
					// Files with no driver line add nothing, and an application with no such files
					// gets no cell from this method.
					if (bCon)
					{
						// The cast requires a non-null application id. The same holds for filesize
						// below.
						int new_file_app_id = (int)file._application_id;
						if (app_id != new_file_app_id)
						{
							// On a change of application, the previous application's cell is
							// written first. Only the first time is a new Cell created. After that
							// the same Cell object is reused through Recycle and tagged with this
							// rule's rag value.
							if (cell != null)
								caller.Report.SetCell(tran, app_id, ((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier, Identifier, cell, caller);
							else
								cell = new Cell(fields);
							cell.Recycle();
							cell.RAG = rag;
							app_id = new_file_app_id;
						}
						ini_mc["filename"] = file._filename;
						ini_mc["target_path"] = file._target_path;
						ini_mc["filesize"] = (int)file._filesize;
						ini_mc["ODBC_type"] = ConnectionLine;
						ini_mc["connection_string"] = all_lines.ToString();
						// The same ini_mc object is filled and added for every matched file.
						cell.Add(ini_mc);
					}
				}
			}
			// Writes the cell of the last application seen, which no change of id flushed inside
			// the loop.
			if (cell != null)
				caller.Report.SetCell(tran, app_id, ((BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Identity)Parent).Identifier, Identifier, cell, caller);
		}
	}
}
