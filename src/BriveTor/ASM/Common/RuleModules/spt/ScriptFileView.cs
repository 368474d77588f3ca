/*
 * Reads captured script and web-page files from the database page by page and yields them lazily
 * as typed CaptureFile objects. The query comes from an embedded resource with {FILENAME},
 * {APP_IDS} and {WHERE} placeholders. By default the file-name slot is filled with an extension
 * list built from the spa_config XML and cached in a static field. Optional search words become
 * LIKE conditions on large_text, joined with AND or OR. Each row's content is decoded from
 * whichever of three storage columns holds data, and is classed as a web page or a script before
 * it is queued and yielded.
 */
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.Common.RuleModules.WebApplicationModules;
using System.Collections.Generic;
using BriveTor.ASM.DataLayer.BaseLayer;
using System;
using System.Reflection;
using System.Xml;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Text.RegularExpressions;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using System.Data.SqlClient;
using System.IO;

namespace BriveTor.ASM.Common.RuleModules.spt
{
    public class ScriptFileView<T> : IFileRetriever<T> where T : CaptureFile
    {
        /// <summary>
        /// Rows are fetched in windows of this size. The first window is startRow 1 to endRow 1000,
        /// the next is 1001 to 2000, and so on.
        /// </summary>
        protected const int CaptureFilePageSize = 1000;
        /// <summary>
        /// ConcatenateWhereClause looks up the joiner here. Only And and Or are present, so any
        /// other SqlFilterCondition value makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        protected static Dictionary<SqlFilterCondition, string> conditionToOperator = new Dictionary<SqlFilterCondition, string>()
        {
            { SqlFilterCondition.And, " AND " },
            { SqlFilterCondition.Or, " OR " }
        };
        /// <summary>
        /// Static fields in a generic class exist once per closed type, so
        /// ScriptFileView&lt;CaptureFile&gt; and ScriptFileView&lt;IECaptureFile&gt; each keep
        /// their own cache. An empty value means "not loaded yet", so an empty result from config
        /// causes a reload on every call.
        /// </summary>
        protected static string supportedTypes = string.Empty;
        /// <summary>
        /// Not assigned in this class. Null or empty means no base condition, and any value is
        /// placed first in the {WHERE} slot.
        /// </summary>
        protected string whereClause;
        /// <summary>
        /// Only consulted when OverrideDefaultTypes is true. It then replaces the configured
        /// extension list in {FILENAME}, and an empty value leaves the slot blank.
        /// </summary>
        protected string fileNameFilter;
        /// <summary>
        /// Gets the supported file extensions for Dynamic name resolution feature
        /// </summary>
        public static string GetSupportedFileExtensions(Transaction tran)
        {
            // The first call runs a config query on tran, and later calls return the cached list
            // without touching the database.
            if (string.IsNullOrEmpty(supportedTypes))
            {
                GetSupportedTypes(tran);
            }
            return supportedTypes;
        }
        /// <summary>
        /// Set to true to override the defaut supported types in the configuration when doing a Retrieve
        /// </summary>
        public bool OverrideDefaultTypes { get; set; }

        /// <summary>
        /// Retrieves all files based on the given filter/condition AND extension criteria
        /// </summary>
        public IEnumerable<T> Retrieve(Transaction tran, string appids, IEnumerable<string> textFilter, SqlFilterCondition sqlFilterCondition)
        {
            // The whole query, including the config lookup, is deferred until the result is
            // enumerated, so tran must stay open until iteration finishes.
            return RetrieveImpl(tran, appids, textFilter, sqlFilterCondition);
        }

        /// <summary>
        /// Retrieves all files based on the given application ids AND extension criteria
        /// </summary>
        public IEnumerable<T> Retrieve(Transaction tran, string appids)
        {
            // With a null filter no LIKE conditions are added, so the And passed here has no
            // effect.
            return RetrieveImpl(tran, appids, null, SqlFilterCondition.And);
        }

        protected virtual IEnumerable<T> RetrieveImpl(Transaction tran, string appids, IEnumerable<string> textFilter, SqlFilterCondition sqlFilterCondition)
        {
            // The resource's placeholders are filled by plain string replacement before any paging
            // parameters are bound.
            string query = WebAppModule.GetStringResource(Assembly.GetExecutingAssembly(), "BriveTor.ASM.Common.RuleModules.spt.GetFile.sql");
            if (string.IsNullOrEmpty(supportedTypes))
            {
                GetSupportedTypes(tran);
            }

            if (OverrideDefaultTypes)
            {
                // Overriding swaps the configured extension list for fileNameFilter, so the query
                // is no longer limited to the configured types.
                query = query.Replace("{FILENAME}", string.IsNullOrEmpty(fileNameFilter) ? string.Empty : fileNameFilter);
            }
            else
            {
                query = query.Replace("{FILENAME}", supportedTypes);
            }

            query = query.Replace("{APP_IDS}", appids);
            string where = string.IsNullOrEmpty(whereClause) ? string.Empty : whereClause;
            // The text filter is always prefixed with " AND (". For example, words "foo" and "bar"
            // with Or give " AND (([large_text] LIKE '%foo%') OR ([large_text] LIKE '%bar%'))".
            if (IsTextFilterNeeded(textFilter))
            {
                where += " AND (" + GenerateFileFilter(textFilter, sqlFilterCondition) + ")";
            }
            query = query.Replace("{WHERE}", where);

            // These two parameter objects are reused for every page, and only their values move
            // forward.
            var startRow = new SqlParameter("startRow", 1);
            var endRow = new SqlParameter("endRow", CaptureFilePageSize);

            // The queue holds just the current page, so at most CaptureFilePageSize files are
            // buffered at a time.
            var captureFiles = new Queue<CaptureFile>();
            int captureFilesReceived = 0;
            // Each pass yields at most one file. When the queue empties, a short page ends the
            // iteration; otherwise the window advances and the next page is fetched in the same
            // pass. For example, 2500 rows give pages of 1000, 1000 and 500, and iteration stops
            // once the 500 are drained. With exactly 1000 rows, the second fetch returns nothing
            // and the loop condition ends it.
            do
            {
                if (captureFiles.Any())
                {
                    var captureFile = captureFiles.Dequeue();
                    // Rows are built as plain CaptureFile objects, so this type test passes when T
                    // is CaptureFile itself.
                    if (captureFile is T)
                    {
                        yield return (T)captureFile;
                    }
                    if (!captureFiles.Any())
                    {
                        if (captureFilesReceived < CaptureFilePageSize)
                        {
                            yield break;
                        }
                        startRow.Value = (int)startRow.Value + CaptureFilePageSize;
                        endRow.Value = (int)endRow.Value + CaptureFilePageSize;
                    }
                }

                if (!captureFiles.Any())
                {
                    tran.CreateCommand();
                    tran.Cmd.CommandText = query;
                    // The parameters are attached again because each page ends by clearing them
                    // and creating a fresh command.
                    tran.Cmd.Parameters.Add(startRow);
                    tran.Cmd.Parameters.Add(endRow);

                    using (DbDataReader dr = tran.Cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            string applicationId = dr["application_id"].ToString();
                            string fileId = dr["file_id"].ToString();
                            string fileInfoId = dr["fileinfo_id"].ToString();
                            string filename = dr["long_filename"].ToString();
                            string targetPath = dr["target_path"].ToString();

                            FileDataContent fileContent = ReturnContent(dr["large_binary"] as byte[], dr["binary"] as byte[], dr["large_text"].ToString());
                            // The \n-to-Environment.NewLine copy is used only to decide the file
                            // type. The fileContent passed to CaptureFile is unchanged.
                            string fileWithDifferentNewLine = fileContent.Content.Replace("\n", Environment.NewLine);

                            FileType fileType = GetFileType(filename, fileWithDifferentNewLine);
                            CaptureFile captureFile = new CaptureFile(applicationId, fileId, fileInfoId, filename, targetPath, ref fileContent, fileType);
                            captureFiles.Enqueue(captureFile);
                            captureFile.Dispose();
                        }
                    }
                    // A full page (1000 rows) means more rows may follow, so the window advances;
                    // fewer means this was the last page.
                    captureFilesReceived = captureFiles.Count;
                    tran.Cmd.Parameters.Clear();
                    tran.CreateCommand();
                }
            }
            while (captureFiles.Any());
        }

        private FileType GetFileType(string filename, string text)
        {
            // The test is case-insensitive because of ToUpper, and .js files are never classed as
            // web pages. For example, "x.htm" containing "<html>" gives Webpage, while "x.js" with
            // the same text gives Script.
            if (text.ToUpper().Contains("<HTML") && !Path.GetExtension(filename).Equals(".js", StringComparison.OrdinalIgnoreCase))
            {
                return FileType.Webpage;
            }
            return FileType.Script;
        }

        /// <summary>
        /// Sources are tried in order: large_binary, then binary, then large_text. When all are
        /// empty the result is empty content tagged LargeText. GetFileDataContent uses the reverse
        /// priority, with text first.
        /// </summary>
        protected static FileDataContent ReturnContent(byte[] largeBinary, byte[] binary, string largeText)
        {
            var fileDataContent = new FileDataContent();
            if (largeBinary != null)
            {
                fileDataContent.Content = ByteArrayToString(largeBinary);
                fileDataContent.DataType = FileDataType.LargeBinary;
            }
            else if (binary != null)
            {
                fileDataContent.Content = ByteArrayToString(binary);
                fileDataContent.DataType = FileDataType.Binary;
            }
            else if (!string.IsNullOrEmpty(largeText))
            {
                fileDataContent.Content = largeText;
                fileDataContent.DataType = FileDataType.LargeText;
            }
            else
            {
                fileDataContent.Content = string.Empty;
                fileDataContent.DataType = FileDataType.LargeText;
            }
            return fileDataContent;
        }


        /// <summary>
        /// Returns an empty string for null input. Any zero byte selects UnicodeEncoding, which is
        /// UTF-16 little-endian by default; otherwise ASCII is used. For example, "A" stored as
        /// 0x41 0x00 contains a zero, so it is decoded as UTF-16.
        /// </summary>
        public static string ByteArrayToString(byte[] p)
        {
            string result = string.Empty;
            if (p != null)
            {
                //working out whether we have a Unicode or ASCII encoded string
                //NB: Assuming that if the file is written in English a Unicode encoded space will have some null bytes in
                //NB: Arabic and Japanese are not single bytes so would be misinterpreted here, but it is very unlikely that  this this far into the partition that we have to deal with these types of language

                //if there are nulls, this is likely to be a Unicode encoded file. Nulls are generally left out of header files.
                bool anyNulls = p.Any(@byte => @byte == 0);
                if (anyNulls)
                {
                    var unicode = new UnicodeEncoding();
                    result = unicode.GetString(p);
                }
                else
                {
                    var ascii = new ASCIIEncoding();
                    result = ascii.GetString(p);
                }
            }
            return result;
        }
        /// <summary>
        /// Reads the first row of spa_config and takes the FileRE pattern of the "Capture dynamic
        /// files" signature. It strips . * \ &lt; ? : ( ) $ and splits the rest on |, dropping xml
        /// and sitemap. Each remaining entry is quoted and the entries are comma-joined. For
        /// example, \.(js|vbs)$ becomes 'js','vbs'. The result of reader.Read() is not checked. A
        /// missing signature node leaves node null, so .Attributes throws.
        /// </summary>
        public static void GetSupportedTypes(Transaction tran)
        {
            tran.CreateCommand();
            tran.Cmd.CommandType = System.Data.CommandType.Text;
            tran.Cmd.CommandText = "select config from [dbo].[spa_config]";
            var reader = tran.Cmd.ExecuteReader();
            reader.Read();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(reader[0].ToString());
            reader.Close();
            XmlNode node = doc.SelectSingleNode("Config/Signature[@Name='Capture dynamic files']");
            string match = node.Attributes["FileRE"].Value;
            match = Regex.Replace(match, @"[\.\*\\\<\?\:\(\)\$]", "", RegexOptions.Singleline);
            string replacement = ",";
            var types = match.Split(new char[] { '|' });
            types = types.Where(e => e != "xml" && e != "sitemap").ToArray();
            var result = types.Select(e => "'" + e + "'");
            supportedTypes = string.Join(replacement, result.ToArray());
        }
        /// <summary>
        /// Appends a comma, so "js" becomes "js,". Any exception is rethrown as an
        /// ApplicationException with the same message, keeping the original as the inner exception.
        /// </summary>
        public static string ReturnMatchFormat(string match)
        {
            try
            {
                return string.Format("{0},", match);
            }
            catch (Exception e)
            {
                throw new ApplicationException(e.Message, e);
            }
        }
        /// <summary>
        /// Checks large_text first, then binary, then large_binary. The initial Binary type is
        /// overwritten on every branch, and empty content is tagged LargeText.
        /// </summary>
        protected static FileDataContent GetFileDataContent(DbDataReader reader)
        {
            string text = reader["large_text"].ToString();
            byte[] binary = reader["binary"] as byte[];
            byte[] largeBinary = reader["large_binary"] as byte[];

            var dataContent = new FileDataContent();
            dataContent.DataType = FileDataType.Binary;


            if (!string.IsNullOrEmpty(text))
            {
                dataContent.Content = text;
                dataContent.DataType = FileDataType.LargeText;
            }
            else if (binary != null)
            {
                // ByteArrayToString is static and does not depend on T, so calling it through the
                // IECaptureFile closed type gives the same result.
                dataContent.Content = ScriptFileView<IECaptureFile>.ByteArrayToString(binary);
                dataContent.DataType = FileDataType.Binary;
            }
            else if (largeBinary != null)
            {
                dataContent.Content = ScriptFileView<IECaptureFile>.ByteArrayToString(largeBinary);
                dataContent.DataType = FileDataType.LargeBinary;
            }
            else
            {
                dataContent.Content = string.Empty;
                dataContent.DataType = FileDataType.LargeText;
            }

            return dataContent;
        }
        /// <summary>
        /// Helper function to determine whether to include a filter based on a filter criteria
        /// </summary>
        protected bool IsTextFilterNeeded(IEnumerable<string> words)
        {
            // Count() enumerates the sequence, so a lazy sequence runs once here and again in
            // GenerateFileFilter.
            return words != null && words.Count() != 0;
        }
        /// <summary>
        /// GenerateFileFilter
        /// </summary>
        protected static string GenerateFileFilter(IEnumerable<string> words, SqlFilterCondition sqlFilterCondition)
        {
            // Each word becomes its own LIKE condition on large_text.
            IEnumerable<string> fileContentFilters = words.Select((w) => CreateFileContentFilter(w));
            return ConcatenateWhereClause(fileContentFilters, sqlFilterCondition);
        }

        /// <summary>
        /// CreateFileContentFilter
        /// </summary>
        /// <param name="mask"></param>
        private static string CreateFileContentFilter(string mask)
        {
            // Single quotes are doubled to keep the SQL literal intact, so "it's" gives
            // [large_text] LIKE '%it''s%'. A null mask gives '%%', which matches any non-null
            // text. A % or _ in a word still acts as a LIKE wildcard.
            return string.Format("[large_text] LIKE '%{0}%'", (mask ?? string.Empty).Replace("'", "''"));
        }
        /// <summary>
        /// ConcatenateWhereClause
        /// </summary>
        private static string ConcatenateWhereClause(IEnumerable<string> conditions, SqlFilterCondition sqlFilterCondition)
        {
            // Each non-empty condition is wrapped in parentheses and joined with " AND " or " OR
            // ". A single word yields "([large_text] LIKE '%w%')".
            return string.Join(conditionToOperator[sqlFilterCondition], conditions.Where(c => !string.IsNullOrEmpty(c)).Select((c) => string.Format("({0})", c)).ToArray());
        }
    }
}
