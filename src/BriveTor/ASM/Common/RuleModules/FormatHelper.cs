using System;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.Common.RuleModules
{
    public class FormatHelper
    {
        /// <summary>
        /// Formats a captured value followed by its start and end positions for the report
        /// </summary>
        /// <param name="capture"></param>
        /// <returns></returns>
        public static string ForReport(Capture capture)
        {
            // Doubled braces print as literal braces, and the end is index plus length, so "abc"
            // at index 5 gives "abc{{5-8}}".
            return string.Format("{0}{{{{{1}-{2}}}}}", capture.Value, capture.Index, capture.Index + capture.Length);
        }
    }
}
