/*
 * Splits an MSI file-name value of the form short|long into its two names. Without a '|', both
 * names are the whole text. MSIString rebuilds the value, writing a single name when both are
 * equal.
 */
using System.Text.RegularExpressions;

namespace BriveTor.ASM.BusinessLogic.MSI
{
    public class FileName
    {
        private string _short;
        private string _long;

        public FileName(string filename)
        {
            // The greedy first group splits on the last '|', so "A|B|C" gives short "A|B" and long
            // "C". A value such as "A|" does not match and becomes both names. Regex.Match throws
            // ArgumentNullException for a null filename.
            Regex exp = new Regex(@"(.+)\|(.+)");
            Match match = exp.Match(filename);
            if (match.Success)
            {
                _short = match.Groups[1].ToString();
                _long = match.Groups[2].ToString();
            }
            else
            {
                _short = filename;
                _long = filename;
            }
        }

        public string ShortName
        {
            get { return _short; }
        }

        public string LongName
        {
            get { return _long; }
        }

        public string MSIString
        {
            get
            {
                if (_short == _long)
                {
                    return _long;
                }
                return _short + "|" + _long;
            }
        }
    }
}
