using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.RuleModules.spt;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.Common.RuleModules.webapps
{
    /// <summary>
    /// What the captured pages refer to: for each page, the captured files of its application that its src and href
    /// attributes name, kept in [dbo].[iemodule_page_refcache] (file_id the page, reference_file_id the file), where the
    /// reports look up the pages that use a file with findings.
    /// </summary>
    public static class PageMeta
    {
        /// <summary>
        /// Captures the last path segment of each src or href value, stopping at ?, # or a quote.
        /// For example, src="../js/app.js?v=2" gives app.js.
        /// </summary>
        private static readonly Regex ReferenceRegex = new Regex(@"\b(?:src|href)\s*=\s*[""']?(?:[^""'\s>]*[/\\])?(?<name>[^/\\""'\s>?#]+)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public static void CreatePageFileReferencesCache(Transaction tran, string appids)
        {
            var inserts = new List<string>();
            foreach (CaptureFile file in new ScriptFileView<CaptureFile>().Retrieve(tran, appids))
            {
                // Only web pages have their references recorded.
                if (file.FileType != FileType.Webpage)
                    continue;

                // Within a page, a name in any letter case is inserted once, using the first
                // spelling seen.
                var names = new HashSet<string>();
                foreach (Match match in ReferenceRegex.Matches(file.Text))
                {
                    // Matches on long_filename within the page's application, excluding the page
                    // itself; every file of that name counts, whatever its folder.
                    if (names.Add(match.Groups["name"].Value.ToLowerInvariant()))
                        inserts.Add(string.Format("INSERT INTO [dbo].[iemodule_page_refcache] (file_id, reference_file_id) SELECT {0}, f.file_id FROM [dbo].[msi_file] f WHERE f.application_id = {1} AND f.file_id <> {0} AND f.long_filename = N'{2}'",
                            file.FileID, file.AppID, match.Groups["name"].Value.Replace("'", "''")));
                }
            }

            foreach (string sql in inserts)
            {
                tran.Cmd.CommandType = CommandType.Text;
                tran.Cmd.CommandText = sql;
                tran.Cmd.ExecuteNonQuery();
            }
            // The inserts are committed here, and a new transaction is opened for later work.
            tran.CommitTran();
            tran.BeginTran(true);
        }
    }
}
