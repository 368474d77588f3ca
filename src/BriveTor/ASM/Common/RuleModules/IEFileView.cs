/*
 * Streams the captured files of the given applications that match the IE file query, one page of
 * rows at a time. The SQL text is read from an embedded resource and its placeholders are filled
 * in. Each page is fetched with startRow and endRow parameters, turned into IECaptureFile objects,
 * queued and handed to the caller lazily. The next page is only queried once the caller has
 * consumed the current one.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using BriveTor.ASM.Common.RuleModules.spt;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.DataLayer.BaseLayer;
using RuleModuleArchitecture.utils;

namespace BriveTor.ASM.Common.RuleModules
{
    using Common = RuleModuleArchitecture.utils.Common;

    public class IEScriptFileView : ScriptFileView<IECaptureFile>
    {
        protected override IEnumerable<IECaptureFile> RetrieveImpl(Transaction tran, string appids, IEnumerable<string> textFilter, SqlFilterCondition sqlFilterCondition)
        {
            var sql = WebAppModule.GetStringResource(this.GetType().Assembly,
                this.IsTextFilterNeeded(textFilter) ? "BriveTor.ASM.Common.RuleModules.webapps.IEGetFilesWithTextFilter.sql" : "BriveTor.ASM.Common.RuleModules.webapps.IEGetFilesWithoutTextFilter.sql");

            if (string.IsNullOrEmpty(supportedTypes))
                GetSupportedTypes(tran);

            // With OverrideDefaultTypes set, the file name filter (or nothing) takes the place of
            // the supported types; otherwise the supported types fill {FILENAME}.
            if (this.OverrideDefaultTypes)
                sql = sql.Replace("{FILENAME}", string.IsNullOrEmpty(fileNameFilter) ? string.Empty : fileNameFilter);
            else
                sql = sql.Replace("{FILENAME}", supportedTypes);
            sql = sql.Replace("{APP_IDS}", appids);

            if (this.IsTextFilterNeeded(textFilter))
                sql = sql.Replace("{TEXT_FILTER}", GenerateFileFilter(textFilter, sqlFilterCondition));

            var startRow = new SqlParameter("startRow", 1);
            var endRow = new SqlParameter("endRow", CaptureFilePageSize);
            var dataQ = new Queue<IECaptureFile>();
            var maxType = 0; // < 1000 we 're done. == 1000 need to add another page 
            while (true)
            {
                if (!dataQ.Any())
                {
                    // A fresh command is made for each page, and the parameters are cleared
                    // afterwards because a SqlParameter can belong to only one command's
                    // collection at a time.
                    tran.CreateCommand();
                    tran.Cmd.CommandText = sql;
                    tran.Cmd.Parameters.Add(startRow);
                    tran.Cmd.Parameters.Add(endRow);

                    using (var reader = tran.Cmd.ExecuteReader())
                    {
                        string appId = null;
                        string fileId = null;
                        string fileInfoId = null;
                        string fileName = null;
                        string path = null;

                        while (reader.Read())
                        {
                            appId = reader["app_id"].ToString();
                            fileId = reader["file_id"].ToString();
                            fileInfoId = reader["fileinfo_id"].ToString();
                            fileName = reader["filename"].ToString();
                            path = reader["path"].ToString();
                            var file = GetFileDataContent(reader);
                            // int.Parse throws FormatException when one of these columns is NULL,
                            // since DBNull converts to an empty string.
                            var ie8Mode = Common.NumToEnum<Modes>(int.Parse(reader["ie8Mode"].ToString()));
                            var ie7Mode = Common.NumToEnum<Modes>(int.Parse(reader["ie7Mode"].ToString()));
                            var fileType = Common.NumToEnum<FileType>(int.Parse(reader["filetype_id"].ToString()));
                            var captureFile = new IECaptureFile(appId, fileId, fileInfoId, fileName, path, ref file, ie7Mode, ie8Mode, fileType);
                            dataQ.Enqueue(captureFile);
                            captureFile.Dispose();
                        }
                    }
                    maxType = dataQ.Count;
                    tran.Cmd.Parameters.Clear();
                    tran.CreateCommand();
                }

                // The reader is closed before the first row of a page is yielded, so the caller's
                // work between rows runs with no reader open.
                while (dataQ.Any())
                    yield return dataQ.Dequeue();

                if (!dataQ.Any())
                {
                    // Example with a page size of 500: rows 1-500 return 500, so the window moves
                    // to 501-1000; if that returns 120, the loop ends. When the total is an exact
                    // multiple of the page size, one last query returns no rows, which also ends
                    // it.
                    if (maxType < CaptureFilePageSize) // no pages needed since already read all
                        break;
                    startRow.Value = ((int)startRow.Value) + CaptureFilePageSize;
                    endRow.Value = ((int)endRow.Value) + CaptureFilePageSize;
                }
            }
        }
    }
}
