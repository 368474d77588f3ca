/*
 * Reports, per application, the files that use a list of Windows setup API names, each matched
 * bare and with W and A suffixes. The list is longer than a plain setup set and also holds
 * SetupAdjustDiskSpaceList, SetupDuplicateDiskSpaceList, SetupEnumInfSections and
 * SetupUninstallOEMInf. RetrieveEntries turns that list into SQL text, fills the application ids
 * and names into an embedded SQL resource and runs it, while ObjectFactory maps each result row
 * into a MyView. ProcessApplications gathers consecutive rows of one application id into a cell of
 * microcells and writes each finished cell with SetCell for this rule and its parent.
 */
using System;
using System.Text;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using Reports = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win2008R2.DRV8R2
{
  /// <summary>
  /// Identifies instances of DRVx32 functions. DRVx32 functions which are present in operating systems or vendor provided libraries.
  /// </summary>
  class W2K8R2_DRVx32_001 : RulePropertiesImplementation
  {
    public W2K8R2_DRVx32_001(RuleGroup rule_group)
      : base(rule_group)
    {
    }

    /// <summary>
    /// Relies on the query returning rows grouped by application id, since only a change between
    /// neighbouring rows starts a new cell. Example with ids 3, 4, 4: row one creates the cell for
    /// 3, row two writes it and reuses it for 4, row three joins that cell, and the final SetCell
    /// after the loop writes the cell for 4.
    /// </summary>
    public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
    {
      MyView[] apis = MyView.RetrieveEntries(tran, caller);
      if (apis == null)
        return;

      // With zero rows the block is skipped and nothing reaches the report.
      if ((apis != null) && (apis.Length > 0))
      {
        Reports.CellFields cellFields = new Reports.CellFields();
        Reports.Cell cell = null;

        Reports.CellFields microCellFields = new Reports.CellFields();
        microCellFields.Add("filename");
        microCellFields.Add("target_path");
        microCellFields.Add("version");
        microCellFields.Add("version_number", Reports.ValueTypeEnum.Int64);
        // The single Microcell is refilled for each row before it is added, so its field names
        // must match the four added to microCellFields.
        Reports.Microcell mc = new Reports.Microcell(microCellFields);

        // Starting at int.MaxValue makes the first row, with any smaller id, differ from currId
        // and open a cell.
        int currId = int.MaxValue;
        int appId;
        foreach (MyView API in apis)
        {
          // A row whose application id is null throws InvalidOperationException here.
          appId = API._application_id.Value;
          if (currId != appId)
          {
            // The first id change creates the cell; each later one writes the previous
            // application's cell under currId before that cell is reused.
            if (cell != null)
              caller.Report.SetCell(tran, currId, Parent.Identifier, Identifier, cell, caller);
            else
              cell = new Reports.Cell(cellFields);
            // Recycle and the RAG setting run for every new application, whether the cell was just
            // created or is being reused.
            cell.Recycle();
            cell.RAG = base.rag;

            currId = appId;
          }

          mc["filename"] = API._long_filename;
          mc["target_path"] = API._target_path;
          mc["version"] = API._version;
          mc["version_number"] = API._version_number;

          cell.Add(mc);
        }

        // Flushes the cell of the last application, which no later id change inside the loop would
        // write.
        caller.Report.SetCell(tran, currId, Parent.Identifier, Identifier, cell, caller);
      }
    }

    /// <summary>
    /// Read-only mapping of one query row: application id, long file name, target path, version
    /// string and 64-bit version number.
    /// </summary>
    internal class MyView : View<MyView>
    {
      public String _long_filename;
      public String _target_path;
      public String _version;
      public String _fname;
      public int? _application_id = null;
      public long? _version_number = null;

      public MyView()
      {
      }

      #region Test Connection (Factory, Binding, Definition)
      /// <summary>
      /// Reads the row positionally, with column 0 as the application id and then file name, target
      /// path, version and version number. The pre-increment moves i to each next column, and
      /// DBNull maps to null.
      /// </summary>
      protected static MyView ObjectFactory(Object[] aValues)
      {
        MyView vObj = new MyView();

        int i = 0;
        // The nullable casts unbox, so column 0 must be a boxed int and column 4 a boxed long; any
        // other type throws InvalidCastException.
        vObj._application_id = (aValues[0] != DBNull.Value) ? (int?)aValues[0] : null;
        vObj._long_filename = (aValues[++i] == DBNull.Value) ? null : (String)aValues[i];
        vObj._target_path = (aValues[++i] == DBNull.Value) ? null : (String)aValues[i];
        vObj._version = (aValues[++i] == DBNull.Value) ? null : (String)aValues[i];
        vObj._version_number = (aValues[++i] != DBNull.Value) ? (long?)aValues[i] : null;

        return vObj;
      }

      protected static void BindParams(Transaction aTran)
      {
        //N.B. No runtime bound params
      }
      #endregion

      //..Instance methods (incl Marshal/Unmarshal)
      #region Marshal, Unmarshal methods
      protected override void Marshal(Transaction aTran)
      {
        //N.B. This class is read only: Marshalling not required.
      }

      protected override void Unmarshal(Transaction aTran)
      {
        //N.B. This class is read only: Unmarshalling not required.
      }
      #endregion

      //..Static methods: TheView Class specific [public to allow access from Unit Test Classes]
      public static MyView[] RetrieveEntries(Transaction tran, ReportDataGenerator caller)
      {
        //create an array of MIGRATION APIs to be tested against ...
        string[] prefixesToFind = new String[]{
          "InstallHinfSection",
          "SetupAddInstallSectionToDiskSpaceList",
          "SetupAddSectionToDiskSpaceList",
          "SetupAddToDiskSpaceList",
          "SetupAddToSourceList",
          "SetupAdjustDiskSpaceList",
          "SetupBackupError",
          "SetupCancelTemporarySourceList",
          "SetupCloseFileQueue",
          "SetupCloseInfFile",
          "SetupCommitFileQueue",
          "SetupConfigureWmiFromInfSection",
          "SetupCopyError",
          "SetupCopyOEMInf",
          "SetupCreateDiskSpaceList",
          "SetupDecompressOrCopyFile",
          "SetupDefaultQueueCallback",
          "SetupDeleteError",
          "SetupDestroyDiskSpaceList",
          "SetupDuplicateDiskSpaceList",
          "SetupEnumInfSections",
          "SetupFindFirstLine",
          "SetupFindNextLine",
          "SetupFindNextMatchLine",
          "SetupFreeSourceList",
          "SetupGetBinaryField",
          "SetupGetFieldCount",
          "SetupGetFileCompressionInfo",
          "SetupGetFileCompressionInfoEx",
          "SetupGetFileQueueCount",
          "SetupGetFileQueueFlags",
          "SetupGetInfFileList",
          "SetupGetInfInformation",
          "SetupGetIntField",
          "SetupGetLineByIndex",
          "SetupGetLineCount",
          "SetupGetLineText",
          "SetupGetMultiSzField",
          "SetupGetSourceFileLocation",
          "SetupGetSourceFileSize",
          "SetupGetSourceInfo",
          "SetupGetStringField",
          "SetupGetTargetPath",
          "SetupInitDefaultQueueCallback",
          "SetupInitDefaultQueueCallbackEx",
          "SetupInitializeFileLog",
          "SetupInstallFile",
          "SetupInstallFileEx",
          "SetupInstallFilesFromInfSection",
          "SetupInstallFromInfSection",
          "SetupInstallServicesFromInfSection",
          "SetupInstallServicesFromInfSectionEx",
          "SetupIterateCabinet",
          "SetupLogFile",
          "SetupLogError",
          "SetupOpenAppendInfFile",
          "SetupOpenFileQueue",
          "SetupOpenInfFile",
          "SetupOpenMasterInf",
          "SetupPromptForDisk",
          "SetupPromptReboot",
          "SetupQueryDrivesInDiskSpaceList",
          "SetupQueryFileLog",
          "SetupQueryInfFileInformation",
          "SetupQueryInfOriginalFileInformation",
          "SetupQueryInfVersionInformation",
          "SetupQuerySourceList",
          "SetupQuerySpaceRequiredOnDrive",
          "SetupQueueCopy",
          "SetupQueueCopyIndirect",
          "SetupQueueCopySection",
          "SetupQueueDefaultCopy",
          "SetupQueueDelete",
          "SetupQueueDeleteSection",
          "SetupQueueRename",
          "SetupQueueRenameSection",
          "SetupRemoveFileLogEntry",
          "SetupRemoveFromDiskSpaceList",
          "SetupRemoveFromSourceList",
          "SetupRemoveInstallSectionFromDiskSpaceList",
          "SetupRemoveSectionFromDiskSpaceList",
          "SetupRenameError",
          "SetupScanFileQueue",
          "SetupSetDirectoryId",
          "SetupSetFileQueueAlternatePlatform",
          "SetupSetFileQueueFlags",
          "SetupSetPlatformPathOverride",
          "SetupSetSourceList",
          "SetupTermDefaultQueueCallback",
          "SetupTerminateFileLog",
          "SetupUninstallNewlyCopiedInfs",
          "SetupUninstallNewlyCopiedInfs",
          "SetupUninstallOEMInf",
          "SetupVerifyInfFile"
        };


        // Each name yields three quoted entries, the bare name and its W and A forms; for names P
        // and Q the text is 'P','PW','PA','Q','QW','QA'.
        StringBuilder sb = new StringBuilder(100);
        for (int i = 0; i < prefixesToFind.Length; i++)
        {
          sb.Append("'" + prefixesToFind[i] + "',");
          sb.Append("'" + prefixesToFind[i] + "W',");
          // The last name's A entry is written without a comma, so the list ends cleanly.
          if (i == prefixesToFind.Length - 1)
            sb.Append("'" + prefixesToFind[i] + "A'");
          else
            sb.Append("'" + prefixesToFind[i] + "A',");
        }

        // The command is created first so that tran.Cmd exists when its text and type are set
        // below.
        tran.CreateCommand();
        string sqlText = Resource.GetStringResource("BriveTor.ASM.Win2008R2.DRV.DRVx32_001.sql");
        // Application ids and the quoted name list are substituted as text into {APP_IDS} and
        // {API_CALLS}.
        sqlText = sqlText.Replace("{APP_IDS}", caller.ApplicationIDs);
        sqlText = sqlText.Replace("{API_CALLS}", sb.ToString());

        tran.Cmd.CommandText = sqlText;
        tran.Cmd.CommandType = System.Data.CommandType.Text;

        // Executes with the caller's callback and poll interval; a null result makes
        // ProcessApplications write nothing.
        return View<MyView>.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval, null);
      }
    }
  }
}
