/*
 * Shared static helpers for the rules that examine captured web application files. Embedded SQL
 * resources are loaded by manifest name and filled by string replacement, as in CreateFileCache,
 * which walks the retrieved files, derives IE7 and IE8 modes from each DOCTYPE, and writes and
 * commits one cache statement per file. GetZones turns the SETTINGS and ACTIONS values into a
 * query on the zones table and maps the zone numbers to readable names. IsControlScriptedAgainst
 * chains the private scanners: object tags give id and CLSID pairs, the pairs are checked against
 * a GUID list, and the page's script blocks are searched for the id. A static constructor fills
 * the DOM element attribute lookup before any member is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common.RuleModules.spt;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data;
using System.Data.Common;
using System.Collections;
using RuleModuleArchitecture.utils;
using System.IO;
using System.Reflection;
using Match = System.Text.RegularExpressions.Match;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using CommentTester;

namespace BriveTor.ASM.Common.RuleModules.webapps
{
    /// <summary>
    /// Webapp constants
    /// </summary>
    public class WebAppConstants
    {
        /// <summary>
        /// FileId is the same text as the file_id column that the IE file view reads rows by.
        /// </summary>
        public const string FileId = "file_id";
        public const string FileName = "Filename";
        public const string Path = "Path";
        public const string Matches = "Matches";
        public const string MatchesWithIndexes = "matchesWithIndexes";
        public const string Zones = "Zones";
    }

    public class WebAppModule
    {
        /// <summary>
        /// GetZones writes these values into its query as numbers through an int cast, so each
        /// number has to match the setting stored in the zones table; renaming a member changes
        /// nothing there, but renumbering one does.
        /// </summary>
        public enum SETTINGS
        {
            DOWNLOAD_SIGNED_AXCTLS = 1001,
            DOWNLOAD_UNSIGNED_AXCTLS = 1004,
            RUN_AXCTLS_PLUGINS = 1200,
            INIT_SCRIPT_AXCTLS_NOT_SAFE = 1201,
            RUN_UNUSED_AXCTLS = 1208,
            ALLOW_SCRIPTLETS = 1209,
            ACTIVE_SCRIPTING = 1400,
            JAVA_APPLET_SCRIPTING = 1402,        
            SCRIPT_SAFE_AXCTLS = 1405,
            // the settings the IE module's rules report the zones of
            IE8_ZONESEC = 9001,
            RESTRICTEDSITES = 9002,
            COMPAT_MODE = 9003,
            WE_RENDER_AFFECTS_LAYOUT = 9004,
            WEB_ZONES_INFO_FOUND = 9005
        }

        /// <summary>
        /// BLOCK shares PROHIBITED's value 3, so both select the same rows in GetZones, which
        /// writes the action as '#' followed by the number, e.g. '#3'. No member has the value 2.
        /// </summary>
        public enum ACTIONS
        {
            PERMITTED = 0,
            PROMPTED = 1,
            PROHIBITED = 3,
            // the actions the IE module's rules report the zones of
            BLOCK = PROHIBITED,
            REQUIRESSL = 4,
            IE_NAV_RENDERING = 5,
            SUGGEST_REMEDIATION = 6,
            ADDITIONAL_INFO = 7
        }

        public static string ConcatenateApi(IEnumerable<string> functions)
        {
            // Each function name yields its W form, then its A form, quoted and comma-joined:
            // {"MessageBox", "GetFile"} gives 'MessageBoxW','MessageBoxA','GetFileW','GetFileA'.
            // An empty sequence gives an empty string, and a null one makes SelectMany throw
            // ArgumentNullException.
            return string.Join(",", functions.SelectMany(f => new List<string>() {string.Format("'{0}W'", f), string.Format("'{0}A'", f)}).ToArray());
        }

        /// <summary>
        /// Reads an embedded text resource from the given assembly.
        /// </summary>
        public static string GetStringResource(Assembly assembly, string resource)
        {
            // The name must be the full manifest name, with namespace and folders joined by dots
            // as in the callers; a wrong name gives a null stream, which is turned into an
            // exception naming both the resource and the assembly.
            System.IO.Stream rsrcStream = assembly.GetManifestResourceStream(resource);
            if (rsrcStream != null)
            {
                // Disposing the reader also closes the resource stream.
                using (System.IO.StreamReader transSql = new StreamReader(rsrcStream))
                {
                    return transSql.ReadToEnd();
                }
            }
            else throw new Exception(string.Format("GetManifestResourceStream returned a null value.  Is the location of the requested file correct, the provided string was \r\n {0}\r\n\r\n The calling assembly was\r\n{1}", resource, assembly.FullName));
           
        }

        public static string GetStringResource(string resource)
        {
            // GetExecutingAssembly is evaluated inside this method, so this overload always reads
            // from WebAppModule's own assembly, whichever assembly calls it.
            return GetStringResource(Assembly.GetExecutingAssembly(), resource);
        }
        
        /// <summary>
        /// Returns a value indicating whether the report supports the specified filter or not.
        /// </summary>
        /// <param name="filterIdentifier">Filter identifier.</param>
        /// <param name="ruleType"> The rule type.</param>
        /// <returns><c>true</c> if the report supports the filter, <c>false</c> otherwise.</returns>
        public static bool ReportSupportsFilter(Guid filterIdentifier, ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution ruleType)
        {
            // Only the seven resolutions below accept filters, and for them only the two GUIDs
            // listed; every other resolution, and any other GUID, gives false.
            switch (ruleType)
            {
                case ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution.IE8_HTML_XSS:
                case ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution.XSS_Signature:
                case ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution.HTMLMarkup:
                case ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution.ACTIVESCRIPTING : 
                case ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution.HTMLDOMElementAttribute :
                case ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution.WE_GetMixedContentFiles_Rule:
                case ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager.Resolution.GetMixedContentFilesForSpecificDataType_Rule:
                return
                filterIdentifier == new Guid("D00962DB-2181-4b6f-8BE8-19AC16724E7A") /*Dir.Sync.Mapping filter for web scanner*/
                || filterIdentifier == new Guid("871427e8-6052-4121-9c0c-6574c62dd35a"); /*file name filter*/
                default:
                    return false;
            }
        }

        public static Dictionary<string, Modes> GetIEModes(string fileContents)
        {
            // The lazy match takes the first '<!DOCTYPE' and the nearest '>' after it; the whole
            // tag text is what gets compared below.
            string pattern = @"\<\!DOCTYPE(.*?)\>";

            RegexOptions options = RegexOptions.IgnoreCase;
            Regex r = new Regex(pattern, options);
            Match m = r.Match(fileContents);

            // Both modes stay Quirks when the text has no DOCTYPE, or when no known DocType name
            // equals it.
            Modes modeInIE7=Modes.Quirks;
            Modes modeInIE8=Modes.Quirks;
            Dictionary<string, Modes> modes = new Dictionary<string, Modes>();
            if (m.Success)
            {
                // The whole matched tag, upper-cased, must equal a DocType name exactly,
                // whitespace included. The loop does not stop at a hit, so if several entries
                // match, the last one sets the modes.
                foreach (DocType dc in DocType.AllDocTypes)
                {
                    if (dc.name.ToUpper()==m.ToString().ToUpper())
                    {
                        // Any mode other than these three is stored as Quirks, so the result is
                        // always Quirks, Standard or AlmostStandards.
                        switch (dc.ie8Mode)
                        {
                            case Modes.Quirks :
                            case Modes.Standard:
                            case Modes.AlmostStandards:
                                    modeInIE8 = dc.ie8Mode;
                                    break;
                            default:
                                
                                modeInIE8 = Modes.Quirks;
                                break;
                        }

                        switch (dc.ie7Mode)
                        {
                            case Modes.Quirks :
                            case Modes.Standard:
                            case Modes.AlmostStandards:
                                modeInIE7 = dc.ie7Mode;
                                break;
                            default : 
                                modeInIE7 = Modes.Quirks;
                            break;
                        }
                    }
                }
            }
            // Both keys are always present; CreateFileCache reads them back with these lower-case
            // names.
            modes.Add("ie7mode", modeInIE7);
            modes.Add("ie8mode", modeInIE8);

            return modes;
        }
        
        public static List <string> GetAppIds(Transaction tran, IReportDataGenerator caller)
        {
                // ApplicationIDs is a comma list such as "3,7,12". Each entry goes through
                // int.Parse, so only numbers reach the SQL text; an empty entry, as in "3,,7", or
                // a non-number throws FormatException.
                string[] applicationIds = caller.ApplicationIDs.Split(',');
                StringBuilder sb = new StringBuilder();
                sb.Append(
                    @"CREATE TABLE #apps
                        (
	                        app_id INT
                        ) ");
                foreach (string s in applicationIds) sb.AppendFormat(" INSERT INTO #apps VALUES({0})", int.Parse(s));


                tran.Cmd.CommandType = CommandType.Text;
                // The query returns the listed ids that have no row in iemodule_app_map: with
                // "3,7" where 7 is mapped, the result is ["3"].
                sb.Append(
                    " SELECT app_id FROM #apps WHERE app_id NOT IN (SELECT app_id FROM iemodule_app_map)");
                tran.Cmd.CommandText = sb.ToString();

                using (DbDataReader sr = tran.Cmd.ExecuteReader())
                {
                    List<string> appIds = new List<string>();

                    while (sr.Read())
                    {
                        appIds.Add(sr[0].ToString());
                    }
                    sr.Close();
                    return appIds;
                }
        }

        public static void CreateFileCache(Transaction tran, string appids)
        {

            // Files come lazily from the view. Each one gets its own filled copy of the cache
            // template, which is executed and then committed, and a new transaction is begun
            // before the next file is fetched. A failure partway therefore leaves the earlier
            // files' rows committed.
            ScriptFileView<CaptureFile> view = new ScriptFileView<CaptureFile>();
            
            int iCount = 0; // Loop Temp for Uncompleted Tran
            string sqlFileCache;
            foreach (CaptureFile file in view.Retrieve(tran, appids))
            {

                // The template is loaded again for each file because the Replace calls below
                // consume its placeholders; reusing the filled text would leave nothing to replace
                // for the next file.
                sqlFileCache = GetStringResource(typeof(WebAppModule).Assembly,"BriveTor.ASM.Common.RuleModules.webapps.IE_CACHE_PAGE.sql");

                sqlFileCache = sqlFileCache.Replace("{APP_ID}", file.AppID);
                sqlFileCache = sqlFileCache.Replace("{fileid}", file.FileID);
                sqlFileCache = sqlFileCache.Replace("{fileinfo_id}", file.FileInfoID);
                // File name and path are pasted into the template text, so Sanitise drops single
                // quotes from them: "it's.htm" is stored as "its.htm".
                sqlFileCache = sqlFileCache.Replace("{filename}", Sanitise(file.FileName));
                sqlFileCache = sqlFileCache.Replace("{path}", Sanitise(file.Path));
                // The stored number is the enum value, so Webpage, HTML and Markup all write 0,
                // and Script and ExternalJavascript both write 1.
                sqlFileCache = sqlFileCache.Replace("{filetype}", ((int)file.FileType).ToString());

                // The modes come from the DOCTYPE in the file's full text; files without a known
                // one are cached as Quirks in both modes.
                Dictionary<string, Modes> modes = WebAppModule.GetIEModes(file.Text);
                Modes mode7 = modes["ie7mode"];
                Modes mode8 = modes["ie8mode"];

                sqlFileCache = sqlFileCache.Replace("{ie7mode}", ((int)mode7).ToString());
                sqlFileCache = sqlFileCache.Replace("{ie8mode}", ((int)mode8).ToString());
                tran.Cmd.CommandType = CommandType.Text;
                tran.Cmd.CommandText = sqlFileCache;
                tran.Cmd.ExecuteNonQuery();
                tran.CommitTran();
                // BeginTran reopens a transaction right after the commit, so the next file's
                // statement again runs inside one.
                tran.BeginTran(true);
                iCount++;

            }
         }
        
        public static string Sanitise(string p)
        {
            // Only single quotes are removed and every other character passes through unchanged; a
            // null argument throws NullReferenceException.
            string sInput = p;
            sInput = sInput.Replace("'", "");
            return sInput;
        }

        /// <summary>
        /// This function retrieves a string between a pair of quotation marks from the 
        /// line that contains the search string
        /// </summary>
        public static string GetLineValue(string line, string searchString)
        {

            // The value is taken from the first pair of double quotes after the search text;
            // single quotes are tried only when no double quote follows at all. Example: for the
            // line src="a.js" and the search "src", the match is at 0, the quotes are at 4 and 9,
            // and the result is "a.js". No match, no closing quote or an empty pair give an empty
            // string, and the result is trimmed.
            string sSavedStr = "";
            
            int pos1 = line.IndexOf(searchString, StringComparison.CurrentCultureIgnoreCase);
            if (pos1 != -1)
            {
                int firstQuoteIndex = line.IndexOf('"', pos1 + 1);
                int secondQuoteIndex = -1;
                if (firstQuoteIndex != -1)
                {
                    secondQuoteIndex = line.IndexOf('"', firstQuoteIndex + 1);
                }
                else
                {
                    firstQuoteIndex = line.IndexOf('\'', pos1 + 1);
                    if (firstQuoteIndex != -1)
                    {
                        secondQuoteIndex = line.IndexOf('\'', firstQuoteIndex + 1);
                    }

                }
                if (firstQuoteIndex != -1 && secondQuoteIndex != -1 && (secondQuoteIndex - firstQuoteIndex - 1 > 0))
                {
                    sSavedStr = line.Substring(firstQuoteIndex + 1, (secondQuoteIndex - firstQuoteIndex - 1)).Trim();
                }
            }
            return sSavedStr;
        }

        public static void filterOutComments(ref StringBuilder OrigStrOfMatches, ref int OrigNumMatches, CaptureFile file)
        {
            // The builder holds comma-separated match texts. On return it holds the matches
            // CommentTester returns, each written as text{{start-end}} (e.g. foo{{12-15}}), and
            // the count is set to their number. With a zero count or an empty builder, both are
            // left as they are.
            if (OrigNumMatches == 0 || OrigStrOfMatches.ToString() == "") return;
            var strMatches = OrigStrOfMatches.ToString().Split(',');

            List<ScintillaMatch> returnedMatches = new List<ScintillaMatch>();
            try
            {
                returnedMatches = CommentTester.CommentTester.Instance.returnNonCommentsFrom(strMatches, file.FileName,
                    file.Text);
            }
            catch (Exception)
            {
                // A failure here happens before anything is changed, so the caller's count and
                // builder are untouched when this exception is thrown.
                throw new ApplicationException("filterOutComments() problem with CommentTester");
            }

            OrigNumMatches = returnedMatches.Count();
            OrigStrOfMatches.Remove(0, OrigStrOfMatches.Length);
            string[] str = returnedMatches.Select(r => string.Format("{0}{{{{{1}-{2}}}}}", r.text, r.startpos, r.endpos)).ToArray();
            OrigStrOfMatches.Append(string.Join(",", str));      
        }
        public static void FilterOutComments(List<System.Text.RegularExpressions.Match> matches, CaptureFile file)
        {
            // Works on the Match list itself; a tester failure is only logged, so the caller
            // continues with the list as the tester left it.
            if (matches == null || matches.Count == 0) return;
            try
            {
                CommentTester.CommentTester.Instance.ReturnNonCommentsFrom(matches, file.FileName, file.Text);
            }
            catch (Exception)
            {
                Logger.Error("FilterOutComments() problem with CommentTester");
            }
        }

        /// <summary>
        /// Convert relative (URL) reference to the absolute path, using passed file as base
        /// </summary>
        /// <param name="file">file containing relative reference</param>
        /// <param name="url">relative URL</param>
        /// <param name="type">reference type (css, script, etc.)</param>
        /// <returns>full path to reference</returns>
        public static string RelativeToAbsolute(IECaptureFile file, string url, ReferenceType type)
        {
            // is url contains ":" it's already absolute
            if (!url.Contains(":")) url = MakeAbsolute(file.Path, url, type);
            return url;
        }

        private static string MakeAbsolute(string physicalPath, string relativeUrl, ReferenceType type)
        {

            // The result is the page's directory plus the reference's file name, with '\'
            // separators. Inside a capture session package (a path containing "Capture_Session",
            // case-sensitive), the reference's own folders are dropped. A page path without any
            // separator returns the reference unchanged, apart from '/' becoming '\'.
            bool briveTorPackage = physicalPath.Contains("Capture_Session");

            physicalPath = physicalPath.Replace('/', '\\');
            relativeUrl = relativeUrl.Replace('/', '\\');

            if (physicalPath.Contains("\\"))
            {
                physicalPath = physicalPath.Substring(0, physicalPath.LastIndexOf('\\'));


                string fileNameInRelativeUrl = "";
                string relativeUrlWithoutFileName = "";
                if (relativeUrl.Contains("\\"))
                {
                    fileNameInRelativeUrl = relativeUrl.Split('\\').Last();
                    relativeUrlWithoutFileName = relativeUrl.Substring(0, relativeUrl.LastIndexOf('\\'));
                }
                else
                {
                    fileNameInRelativeUrl = relativeUrl;
                }

                string combinedUrl = "";
                // Package example: page C:\cap\Capture_Session1\Pages\index.htm with reference
                // js/app.js as Script gives the segments C:, cap, Capture_Session1, Pages, app.js.
                // Pages becomes Scripts, and the result is
                // C:\\cap\\Capture_Session1\\Scripts\\app.js.
                if (briveTorPackage)
                {
                    // The verbatim "\\\\" is four backslashes; the split below on single
                    // backslashes with RemoveEmptyEntries collapses any run, so these only mark
                    // segment boundaries.
                    combinedUrl = physicalPath + @"\\\\" + fileNameInRelativeUrl;

                }
                else
                {
                    combinedUrl = physicalPath + "\\" + relativeUrlWithoutFileName.Replace("\\", @"\\\\") + @"\\\\" + fileNameInRelativeUrl;
                }


                string[] substrs = combinedUrl.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);

                // Types other than Css and Script keep the page's folder name.
                if (briveTorPackage)
                {
                    switch (type)
                    {
                        case ReferenceType.Css:

                            string cssResultDir = "StyleSheets";
                            substrs[substrs.Length - 2] = cssResultDir;
                            break;
                        case ReferenceType.Script:
                            // so far binaries are dealt with here as well
                            string jsResultDir = "Scripts";
                            substrs[substrs.Length - 2] = jsResultDir;
                            break;
                    }
                }

                if (combinedUrl.Contains(".."))
                {
                    //This is quite unlikely to ever  be entered since it means a capture file references something 
                    //across the root, e.g. c:\somethingElse


                    List<string> refinedPath = new List<string>();

                    // The last segment is the file name, which is left out here and appended after
                    // the loop. Example: page C:\site\pages\a.htm with reference ../css/s.css
                    // gives C:, site, pages, .., css; the '..' removes pages, and the result is
                    // C:\\site\\css\\s.css.
                    for (int i = 0; i < substrs.Length - 1; i++)
                    {
                        if (substrs[i] == ".")
                        {
                            continue;
                        }

                        if (substrs[i] == "..")
                        {
                            // A run of consecutive '..' is counted and removes that many earlier
                            // segments, and i skips past the run; a run longer than the segments
                            // kept so far makes RemoveAt throw ArgumentOutOfRangeException.
                            int toDel = 1;
                            for (int j = i + 1; j < substrs.Length; j++)
                            {
                                if (substrs[j] == "..")
                                {
                                    toDel++;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            for (int j = 0; j < toDel; j++)
                            {
                                refinedPath.RemoveAt(refinedPath.Count - 1);
                            }
                            i = i + toDel - 1;
                            continue;
                        }
                        refinedPath.Add(substrs[i]);

                    }

                    string combinedUrlNew = string.Join(@"\\", refinedPath.ToArray()) + @"\\" + fileNameInRelativeUrl;
                    return combinedUrlNew;
                }


                // The parts are joined with the verbatim "\\", so every separator in the returned
                // path is two backslashes.
                string combinedUrlNew1 = string.Join(@"\\", substrs);

                return combinedUrlNew1;

            }
            return relativeUrl;
        }
        public static string GetZoneName(string zone)
        {
            string retVal = "";
            // The zone number is matched as a string; anything other than "0" to "4", null
            // included, gives "Unknown".
            switch (zone)
            {
                case "0":
                    retVal = "My Computer";
                    break;
                case "1":
                    retVal = "Local Intranet Zone";
                    break;
                case "2":
                    retVal = "Trusted sites Zone";
                    break;
                case "3":
                    retVal = "Internet Zone";
                    break;
                case "4":
                    retVal = "Restricted Sites Zone";
                    break;
                default:
                    retVal = "Unknown";
                    break;
            }
            return retVal;
        }
        public static string GetZones(Transaction tran, IReportDataGenerator caller, SETTINGS setting, ACTIONS action)
        {

            // Example: ACTIVE_SCRIPTING with PROHIBITED gives setting = '1400' and data = '#3'.
            // The distinct zones are named and joined with ", ", e.g. "Internet Zone, Restricted
            // Sites Zone", and no rows give an empty string. DISTINCT without ORDER BY gives no
            // fixed order.
            var query = string.Format(
                "SELECT distinct zone from [dbo].[iemodule_Zones] where setting = '{0}' and data='#{1}'", (int)setting, (int)action);

            SimpleSqlView[] rds = SimpleSqlView.PerformQuery(tran, caller, query);

            
            if (rds == null || rds.Length == 0)
            {
                return "";
            }

            return string.Join(", ", rds.Select(
                                                    r => WebAppModule.GetZoneName(r.DataObjects[0].ToString())).ToArray());
        }

        public static string GetZones(Transaction tran, IReportDataGenerator caller, SETTINGS setting)
        {
            // Defaults to PROHIBITED, which is also BLOCK.
            return (GetZones(tran, caller, setting, ACTIONS.PROHIBITED));
        }
        
        public static List<string> GetControlGuids(SimpleSqlView[] rows)
        {
            // Takes one class id per row, the first value shaped like a braced GUID, and keeps
            // each distinct id once, in first-seen order; rows without one are skipped. The
            // duplicate test is exact, so the same GUID in different letter case is kept twice.
            List<string> controlGuids = new List<string>();
            foreach (var controlGuid in rows)
            {
                string classId = GetClassId(controlGuid.DataObjects);
                if (  (classId.Length > 0) && !(IsFound(classId, controlGuids)))
                {
                    controlGuids.Add(classId);
                }
            }
            return controlGuids;
        }

        private static string GetClassId(object[] data)
        {
            // must be at least one element in the array
            string classId = string.Empty;

            try
            {
                foreach (object o in data)
                {
                    string s = o.ToString();
                    // 38 characters is a 36-character GUID plus its two braces; a value is
                    // accepted on braces, a hyphen and that length alone.
                    if (s.Contains("{") && s.Contains("}") && s.Contains("-") && s.Length == 38)
                    {
                        classId = s;
                        break;
                    }
                }

            }
            catch (Exception)
            {
                // A null element makes ToString throw, so the row yields no id even if a GUID
                // follows it; a null array also ends up here.
                classId = string.Empty;
            }
            return classId;
        }
        
        private static bool IsFound(string classId, List<string> controlGuids)
        {
            bool isFound = false;

            foreach (string control in controlGuids)
            {
                if (control == classId)
                {
                    isFound = true;
                    break;
                }
            }
            return isFound;
        }

        public static bool IsControlScriptedAgainst(Transaction tran, ReportDataGenerator caller, List<string> controlGuids)
        {
            // Reads every file of the caller's applications, passing no text filter. An object tag
            // counts when its CLSID appears in one of controlGuids and its id appears in one of
            // the page's script blocks. The break only leaves the control loop, so the remaining
            // files are still read after a hit.
            bool isControlScriptedAgainst = false;
            
            IEScriptFileView scriptedFileView= new IEScriptFileView();
          
            foreach (var file in scriptedFileView.Retrieve(tran, caller.ApplicationIDs, null, SqlFilterCondition.And))
            {
                if ((file.Text.Length > 0) && (file.FileName.Length > 0))
                {       
                    var pageControlIds = GetPageControlIds(file.Text);
                    if (pageControlIds.Count > 0)
                    {

                        List<string> pageScriptContents = GetPageScriptContents(file.Text);

                        foreach (var controlId in pageControlIds)
                        {
                            // The controlGuids entries carry braces and the CLSID text taken from
                            // the tag does not, so the test is containment: "{1111-2222}" contains
                            // "1111-2222". The comparison is case-sensitive.
                            if (IsValidPageControl(controlId, controlGuids))
                            {
                                if (IsControlReferenced(pageScriptContents, controlId))
                                {
                                    isControlScriptedAgainst = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return isControlScriptedAgainst;
        }
        
        public struct ControlId
        {
            public string id;
            public string guid;
        }

        private static List<ControlId> GetPageControlIds(string html)
        {
            List<ControlId> controlIds = new List<ControlId>();

            int currentPosition = 0;
            int end;
            string contents;
            ControlId controlId;

            // Each "<object" found is examined, nested ones too, and the scan then moves on by one
            // character; each tag takes its contents up to the nearest following "</object>".
            while ((currentPosition = GetNextObjectTag(html, currentPosition)) != (-1))
            {
                end = html.IndexOf("</object>", currentPosition, StringComparison.CurrentCultureIgnoreCase);
                if (end > currentPosition) // don't have to worry about order of body and object tags because the '>' won't be there
                {
                    contents = html.Substring(currentPosition + "<object".Length, end - currentPosition - "<object".Length);
                    controlId.id = GetObjectControlId(contents);
                    // A pair is kept only when both the id and the CLSID are non-empty.
                    if (controlId.id != string.Empty)
                    {                    
                        controlId.guid = GetObjectControlGuid(contents);
                        if (controlId.guid != string.Empty)
                        {
                            controlIds.Add(controlId);
                        }
                    }
                }
                currentPosition++;
            }
            // there could be objects in the object tag that we are not interested in
            return controlIds;
        }

        private static string GetObjectControlId(string objectContents)
        {
            string controlId = string.Empty;

            // The \b in IndexOfAttribute keeps "classid=" from matching "id=". Only a
            // double-quoted value is read: the id is the text between the first two double quotes
            // after the attribute, so id="" gives an empty id.
            int startPosition = IndexOfAttribute(objectContents, "id=");
            {
                if (startPosition == (-1))
                {
                    startPosition = IndexOfAttribute(objectContents, "id =");
                }
            }
            if (startPosition != (-1))
            {
                int end = objectContents.IndexOf("\"", startPosition, StringComparison.CurrentCultureIgnoreCase);
                if (end != (-1))
                {
                    int endQuote = objectContents.IndexOf("\"", end + 1, StringComparison.CurrentCultureIgnoreCase);
                    if (endQuote > end)
                    {
                        controlId = objectContents.Substring(end + 1, endQuote - end - 1);
                    }
                }
            }
            return controlId;
        }

        private static int IndexOfAttribute(string contents, string attribute)
        {
            Match match = Regex.Match(contents, @"\b" + Regex.Escape(attribute), RegexOptions.IgnoreCase);
            return match.Success ? match.Index : (-1);
        }

       private static string GetObjectControlGuid(string objectContents)
        {
            string controlGuid = string.Empty;

            // Example: classid="clsid:1111-2222" gives 1111-2222, the text from after "CLSID:" up
            // to the next double quote; the search ignores case.
            int startPosition = objectContents.IndexOf("CLSID:", StringComparison.CurrentCultureIgnoreCase);
            if (startPosition != (-1))
            {
                int endQuote = objectContents.IndexOf("\"", startPosition + 1, StringComparison.CurrentCultureIgnoreCase);
                if (endQuote > startPosition)
                {
                    controlGuid = objectContents.Substring(startPosition + "CLSID:".Length, endQuote - (startPosition + "CLSID:".Length));
                }
            }
            return controlGuid;
        }

        private static int GetNextObjectTag(string html, int startPosition)
        {
            return html.IndexOf("<object", startPosition, StringComparison.CurrentCultureIgnoreCase);
        }

        private static bool IsControlReferenced(List<string> contents, ControlId controlId)
        {
            bool isReferenced = false;

            // This is a plain case-sensitive substring test, so an id counts as referenced
            // wherever its text appears in a script body, including inside a longer name.
            foreach (string content in contents)
            {
                if (content.Contains(controlId.id))
                {
                    isReferenced = true;
                    break;
                }
            }
            return isReferenced;
        }

        private static bool IsValidPageControl(ControlId controlId, List<string> controlGuids)
        {
            bool isValid = false;

            foreach (string controlGuid in controlGuids)
            {
                if (controlGuid.Contains(controlId.guid))
                {
                    isValid = true;
                    break;
                }
            }
            return isValid;
        }
       
        private static List<string> GetPageScriptContents(string html)
        {
            List<string> contents = new List<string>();

            string completeHtml = html;
            string nextContents = string.Empty;
            // A page needs both a "<script" and a closing "</html>" to yield anything; a page
            // without the closing html tag gives an empty list.
            int currentPosition = completeHtml.IndexOf("<script", StringComparison.CurrentCultureIgnoreCase);
            if (currentPosition == (-1))
            {
                return contents;
            }

            var htmlEndPosition = completeHtml.IndexOf("</html>", StringComparison.CurrentCultureIgnoreCase);

            if (htmlEndPosition == (-1))
            {
                return contents;
            }

            while (true)
            {
                int position = GetNextScriptContent(completeHtml, currentPosition, out nextContents);
                currentPosition = position;
                // The position tested is just past a script's opening tag, so a script whose tag
                // closes after "</html>" is left out. Blocks without a "</script>" are added as
                // empty strings.
                if ( (position == (-1)) || (currentPosition >= htmlEndPosition) )
                {
                    break;
                }

                contents.Add(nextContents);
            }
            return contents;
        }

        private static int GetNextScriptContent(string html, int currentPosition, out string content)
        {
            content = string.Empty;
            int startPosition = html.IndexOf("<script", currentPosition, StringComparison.CurrentCultureIgnoreCase);
            if (startPosition == (-1))
            {
                return -1;
            }
            int startBracketPosition = html.IndexOf(">", startPosition, StringComparison.CurrentCultureIgnoreCase);
            if (startBracketPosition == (-1))
            {
                return -1;
            }
            int endPosition = html.IndexOf("</script>", startBracketPosition + 1, StringComparison.CurrentCultureIgnoreCase);
            if (endPosition > startBracketPosition)
            {
                content = html.Substring(startBracketPosition + 1, endPosition - startBracketPosition - 1);
            }
            // Returns the index just past the opening tag's '>', not past the block, so the next
            // search starts inside this block's body; -1 means there is no further "<script" or no
            // '>' after it.
            return (startBracketPosition + 1);
        }
        
        /// <summary>
        /// Keys are upper-case tag names and the default comparer is case-sensitive, so "form"
        /// finds nothing. The property returns this same dictionary, not a copy, so a caller's
        /// changes are seen by every other user.
        /// </summary>
        private static Dictionary<string, List<string>> _domElementAttributes = new Dictionary<string, List<string>>();

        public static Dictionary<string, List<string>> DomElementAttributes
        {
            get { return _domElementAttributes; }
        }
        
        static WebAppModule()
        {
            // A static constructor runs once, before the first use of any static member, so the
            // lookup is filled before DomElementAttributes is read; Add would throw on a duplicate
            // key.
            InitialiseDOMElementAttributesLookup();
        }

        private static void InitialiseDOMElementAttributesLookup()
        {                                             
            _domElementAttributes.Add("FORM", new List<string>() { "accept", "target", "action", "method", "name"});          
            _domElementAttributes.Add("BODY", new List<string>() { "align", "background", "bgcolor", "alink", "link"});          
        }
    }
}
