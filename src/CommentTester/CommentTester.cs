using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace CommentTester
{
    /// <summary>
    /// Tells which matches of a rule lie inside a comment of the file they were found in:
    /// HTML comments, and the comments of the scripts and styles of a page, of a .js or of a .css file.
    /// </summary>
    public class CommentTester
    {
        private static readonly CommentTester _instance = new CommentTester();
        // the comments found in each file, kept while the rules of a run scan it; CleanUp empties it
        private static readonly ConcurrentDictionary<string, Tuple<string, List<int[]>>> _comments =
            new ConcurrentDictionary<string, Tuple<string, List<int[]>>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// For "foo{{12-15}}" this gives text "foo", start 12 and end 15. Singleline lets the text
        /// span lines, and the greedy text group means only the last {{..}} counts.
        /// </summary>
        private static readonly Regex _reportMatch = new Regex(@"^(?<text>.*)\{\{(?<start>\d+)-(?<end>\d+)\}\}$", RegexOptions.Singleline);

        public static CommentTester Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Forgets the comments of the files scanned so far: the modules call it when their analysis is done.
        /// </summary>
        public static void CleanUp()
        {
            _comments.Clear();
        }

        /// <summary>
        /// Takes the matches as the reports write them, "text{{start-end}}", and returns those outside comments.
        /// </summary>
        public List<ScintillaMatch> returnNonCommentsFrom(string[] matches, string fileName, string text)
        {
            List<int[]> comments = FindComments(fileName, text);
            List<ScintillaMatch> result = new List<ScintillaMatch>();
            foreach (string match in matches)
            {
                Match m = _reportMatch.Match(match);
                // Entries that are not in the report format are dropped without notice.
                if (!m.Success)
                    continue;
                int start = int.Parse(m.Groups["start"].Value);
                // Only the start position decides, so a match that starts before a comment and
                // runs into it is kept.
                if (!InComment(comments, start))
                    result.Add(new ScintillaMatch(m.Groups["text"].Value, start, int.Parse(m.Groups["end"].Value)));
            }
            return result;
        }

        /// <summary>
        /// Removes from the list the matches that start inside a comment.
        /// </summary>
        public List<Match> ReturnNonCommentsFrom(List<Match> matches, string fileName, string text)
        {
            List<int[]> comments = FindComments(fileName, text);
            // The list passed in is changed in place and returned as well.
            matches.RemoveAll(m => InComment(comments, m.Index));
            return matches;
        }

        private static bool InComment(List<int[]> comments, int position)
        {
            // Ranges are half-open: position c[1] is the first character after the comment.
            return comments.Any(c => position >= c[0] && position < c[1]);
        }

        private static List<int[]> FindComments(string fileName, string text)
        {
            Tuple<string, List<int[]>> found;
            // The cached scan is reused only while the text is identical, so an edited file is
            // scanned again. A null fileName is never cached.
            if (fileName != null && _comments.TryGetValue(fileName, out found) && found.Item1 == text)
                return found.Item2;
            List<int[]> comments = new List<int[]>();
            // A null name or an unknown extension is scanned as a page.
            string extension = Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant();
            if (extension == ".js")
                ScanScript(text, 0, text.Length, comments);
            else if (extension == ".css")
                ScanStyle(text, 0, text.Length, comments);
            else
                ScanPage(text, comments);
            if (fileName != null)
                _comments[fileName] = Tuple.Create(text, comments);
            return comments;
        }

        // a page: <!-- --> comments, and the comments of its <script> and <style> blocks
        private static void ScanPage(string text, List<int[]> comments)
        {
            int i = 0;
            while (i < text.Length)
            {
                // HTML comments are tested before tags, so a <script> inside <!-- --> is not
                // scanned as script.
                if (string.CompareOrdinal(text, i, "<!--", 0, 4) == 0)
                {
                    int end = text.IndexOf("-->", i + 4, StringComparison.Ordinal);
                    // An unclosed <!-- runs to the end of the text.
                    end = end < 0 ? text.Length : end + 3;
                    comments.Add(new int[] { i, end });
                    i = end;
                }
                else if (IsTag(text, i, "script") || IsTag(text, i, "style"))
                {
                    bool script = IsTag(text, i, "script");
                    int start = text.IndexOf('>', i);
                    // A script or style tag with no '>' stops the page scan, so nothing after it
                    // is reported as a comment.
                    if (start < 0)
                        break;
                    start++;
                    // The closing tag is matched case-insensitively; without one, the block runs
                    // to the end of the text.
                    int end = text.IndexOf(script ? "</script" : "</style", start, StringComparison.OrdinalIgnoreCase);
                    if (end < 0)
                        end = text.Length;
                    if (script)
                        ScanScript(text, start, end, comments);
                    else
                        ScanStyle(text, start, end, comments);
                    // The scan resumes at the closing tag, which is then stepped over one
                    // character at a time.
                    i = end;
                }
                else
                    i++;
            }
        }

        private static bool IsTag(string text, int i, string name)
        {
            int after = i + 1 + name.Length;
            // The name must be followed by a character that is not a letter or digit, so
            // "<scripts" and "<style2" do not match. A name right at the end of the text does not
            // match either.
            return text[i] == '<' && after < text.Length
                && string.Compare(text, i + 1, name, 0, name.Length, StringComparison.OrdinalIgnoreCase) == 0
                && !char.IsLetterOrDigit(text[after]);
        }

        // script: // and /* */ comments (and the <!-- that hides a script from old browsers), outside strings
        private static void ScanScript(string text, int i, int end, List<int[]> comments)
        {
            while (i < end)
            {
                char c = text[i];
                if (c == '"' || c == '\'')
                {
                    i++;
                    // A string ends at its matching quote, a newline or the block end. A backslash
                    // skips the next character, so \" does not close the string.
                    while (i < end && text[i] != c && text[i] != '\n')
                        i += text[i] == '\\' ? 2 : 1;
                    // This steps past the closing quote; if i is now beyond end, the outer loop
                    // condition stops the scan.
                    i++;
                }
                else if (c == '/' && i + 1 < end && text[i + 1] == '*')
                    i = AddBlock(text, i, end, comments);
                else if ((c == '/' && i + 1 < end && text[i + 1] == '/') || string.CompareOrdinal(text, i, "<!--", 0, 4) == 0)
                {
                    int stop = text.IndexOf('\n', i);
                    // A newline beyond the block end is clamped to end. The newline itself is not
                    // part of the comment.
                    stop = stop < 0 || stop > end ? end : stop;
                    comments.Add(new int[] { i, stop });
                    i = stop;
                }
                else
                    i++;
            }
        }

        // style: /* */ comments
        private static void ScanStyle(string text, int i, int end, List<int[]> comments)
        {
            while (i < end)
            {
                if (text[i] == '/' && i + 1 < end && text[i + 1] == '*')
                    i = AddBlock(text, i, end, comments);
                else
                    i++;
            }
        }

        private static int AddBlock(string text, int i, int end, List<int[]> comments)
        {
            int stop = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
            stop = stop < 0 || stop + 2 > end ? end : stop + 2;
            comments.Add(new int[] { i, stop });
            return stop;
        }
    }
}
