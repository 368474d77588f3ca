/*
 * Reports driver files for each application in two passes. First it reads the catalog binaries
 * from VDRV_003.BinaryView and parses each one as an INF through InfManager. For every driver INF
 * it writes a cell holding that catalog file, and it gathers the file names the INF copies into a
 * quoted, comma-separated list. That list then filters an msi_file query down to .drv and .sys
 * files it does not name, and the rows, ordered by application, are grouped into one cell per
 * application. Both passes share one Cell object and the driver_cfs field layout.
 */
namespace BriveTor.ASM {
  using System.Text;
  using System.Collections.Generic;
  using BriveTor.ASM.Common;
  using BriveTor.ASM.BusinessLogic;
  using BriveTor.ASM.BusinessLogic.MSI;
  using BriveTor.ASM.Common.RuleModules;
  using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
  using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
  using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
  using BriveTor.ASM.DataLayer.BaseLayer;

  namespace VirtualisationModule.VMHL {

    internal class VDRV_005: RulePropertiesImplementation {
      #region Constructor

      /// <summary>
      /// Constructor common to all Rule Implementations
      /// </summary>
      public VDRV_005(RuleGroup rule_group)
        : base(rule_group) {}

      #endregion
      /// <summary>
      /// Process applications, reading data and adding to VR.
      /// </summary>
      /// <param name="tran"></param>
      /// <param name="caller"></param>
      public override void ProcessApplications(Transaction tran, ReportDataGenerator caller) {
        // A null result ends the rule with no cells written; an empty array skips the loop and
        // then returns at the empty-list check.
        VDRV_003.BinaryView[] catalog_view = VDRV_003.BinaryView.RetrieveBinaryView(tran, caller);
        if(catalog_view == null)
          return;
        // The cell itself has no fields; all data goes into microcells built from driver_cfs.
        CellFields cfs = new CellFields();

        Cell cell = null;
        CellFields driver_cfs = new CellFields();
        driver_cfs.Add("filename");
        driver_cfs.Add("target_path");
        driver_cfs.Add("version");
        driver_cfs.Add("version_number", ValueTypeEnum.Integer);

        // This is only an initial capacity: with 3 catalog entries it starts at (3 + 1) * 13 = 52
        // characters and grows as names are appended.
        StringBuilder hashes = new StringBuilder((catalog_view.Length + 1) * 13);
        // Set once for the whole run, so only the very first name written, across all
        // applications, has no leading comma.
        bool bFirst = true;

        foreach(VDRV_003.BinaryView l_catalog_entry in catalog_view) {
          // Reset for every entry, so the branch below runs once for each catalog entry whose INF
          // is a driver.
          bool bStarted = false;
          int app_id = l_catalog_entry._application_id.Value;
          if(l_catalog_entry._binary != null) {
            // Decodes as ASCII unless a byte order mark says otherwise, since the reader was told
            // to detect encoding from one.
            string inf = new System.IO.StreamReader(new System.IO.MemoryStream(l_catalog_entry._binary), System.Text.Encoding.ASCII, true).ReadToEnd();
            InfManager inf_manager = new InfManager(inf);
            // BuildInf must run before IsDriver and the section lookups below, which read what it
            // parsed.
            inf_manager.BuildInf();
            if(inf_manager.IsDriver()) {
              if(!bStarted) //Means we must output the sys dependency on its own.
              {
                bStarted = true;
                Microcell driver = new Microcell(driver_cfs);

                if(cell == null)
                  cell = new Cell(cfs);

                // Recycle clears the shared cell before each use, so a driver entry does not carry
                // microcells over from the previous one.
                cell.Recycle();
                cell.RAG = rag;
                driver["filename"] = l_catalog_entry._filename;
                // The INF's catalog file is reported as the target path, and the version fields
                // are set to an empty string and zero.
                driver["target_path"] = inf_manager.GetCatalogFile();
                driver["version"] = "";
                driver["version_number"] = 0;

                cell.Add(driver);
                caller.Report.SetCell(tran, app_id, Parent.Identifier, Identifier, cell, caller);
              }

              // Append a single quote at the start and end to match the way they are stored
              List<string> files = new List<string>();

              // Files are gathered only when a DestinationDirs section exists; otherwise this INF
              // adds nothing to the list.
              if(inf_manager.SectionExists("DestinationDirs")) {
                inf_manager.GetSourceDisksFiles(ref files);
                inf_manager.GetCopyFiles(ref files);
              }

              foreach(string l_file in files) {
                // Null names become empty strings and each single quote is doubled, so a.sys then
                // o'b.drv yields 'a.sys','o''b.drv'.
                string escaped = (l_file ?? "").Replace("'", "''");
                if(!bFirst)
                  hashes.Append(",'" + escaped + "'");
                else {
                  hashes.Append("'" + escaped + "'");
                  bFirst = false;
                }
              }
            }
          }
        }

        // With no names, NOT IN () would have nothing between its brackets, so the second pass is
        // skipped.
        if(hashes.ToString().Length == 0)
          return;

        VDRV_005.MyView[] file_entries = VDRV_005.MyView.RetrieveEntries(tran, caller, hashes.ToString());

        if(file_entries == null)
          return;

        if(file_entries != null  &&  file_entries.Length > 0) {
          Microcell mc = new Microcell(driver_cfs);
          // int.MaxValue marks that no application group has started yet.
          int current_app_id = int.MaxValue;
          foreach(VDRV_005.MyView file_entry in file_entries) {
            int app_id = file_entry._application_id.Value;
            if(current_app_id != app_id) {
              // The previous group is written only once a real application id is set; on the first
              // row the else branch makes a new Cell, replacing any cell left from the first pass.
              if(cell != null  &&  current_app_id != int.MaxValue)
                caller.Report.SetCell(tran, current_app_id, Parent.Identifier, Identifier, cell, caller);
              else
                cell = new Cell(cfs);

              cell.Recycle();
              cell.RAG = rag;

              current_app_id = app_id;
            }

            // One microcell is refilled for every row and passed to cell.Add.
            mc["filename"] = file_entry._file;
            mc["target_path"] = file_entry._target_path;
            mc["version"] = file_entry._version;
            mc["version_number"] = file_entry._version_number;
            cell.Add(mc);
          }

          // Writes the last group, which the loop leaves pending because it writes only when the
          // id changes.
          caller.Report.SetCell(tran, current_app_id, Parent.Identifier, Identifier, cell, caller);
        }
      }

      /// <summary>
      /// One row of the driver-file query, filled by position in ObjectFactory.
      /// </summary>
      internal class MyView: View<MyView> {
        public int? _application_id = null;
        public string _file;
        public string _target_path;
        public string _version;
        public long? _version_number = null;

        #region Constructors

        public MyView() {}

        #endregion

        #region commonroutines

        protected static new MyView ObjectFactory(object[] aValues) {
          MyView oRetVal = new MyView();
          int idx = 0;
          // Columns are read by position as application_id, long_filename, target_path, version,
          // version_number, matching the SELECT. DBNull becomes null; otherwise the boxed value
          // must be exactly int or long, as unboxing does not convert between them.
          oRetVal._application_id = (aValues[0] == System.DBNull.Value  ?  (int?)null  :  ((int?)aValues[0]));
          oRetVal._file = (string)(aValues[++idx] == System.DBNull.Value  ?  null  :  ((string)aValues[idx]));
          oRetVal._target_path = (string)(aValues[++idx] == System.DBNull.Value  ?  null  :  ((string)aValues[idx]));
          oRetVal._version = (string)(aValues[++idx] == System.DBNull.Value  ?  null  :  ((string)aValues[idx]));
          oRetVal._version_number = (aValues[++idx] == System.DBNull.Value  ?  (long?)null  :  ((long?)aValues[idx]));
          return oRetVal;
        }

        protected static new void BindParams(Transaction aTran) {}

        protected override void Marshal(Transaction aTran) {}

        protected override void Unmarshal(Transaction aTran) {}
        /// <summary>
        /// Builds the query as text, pasting in caller.ApplicationIDs and app_filter as given, so
        /// both must already be valid SQL lists. The ORDER BY on application_id is what lets
        /// ProcessApplications group rows by comparing each id with the last.
        /// </summary>
        public static MyView[] RetrieveEntries(Transaction tran, BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller, string app_filter) {
          tran.CreateCommand();
          StringBuilder sql = new StringBuilder(100);
          sql.Append("SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number] ");
          sql.Append("from [dbo].[msi_file] mf ");
          sql.Append("INNER JOIN   [dbo].[asm_fileinfo] af on mf.[file_hash] = af.[hash] ");
          sql.AppendFormat(" WHERE application_id IN ({0}) ", caller.ApplicationIDs);
          sql.AppendFormat(" AND lower(mf.long_filename) not IN ({0}) AND (mf.long_filename like '%.drv' OR mf.long_filename like '%.sys') order by [application_id]", app_filter);
          tran.Cmd.CommandText = sql.ToString();
          tran.Cmd.CommandType = System.Data.CommandType.Text;

          return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback,caller.SqlExecutingCallbackPollInterval);
        }
        #endregion
      }

    }
  }
}
