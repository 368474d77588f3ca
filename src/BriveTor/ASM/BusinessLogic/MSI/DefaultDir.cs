/*
 * Parses an MSI DefaultDir value of the form target:source into two FileName parts, and FileName
 * in turn splits each part on '|'. Without a colon, both parts are built from the same text.
 * MSIString joins them back, writing one part when both render the same.
 */
using System.Text.RegularExpressions;

namespace BriveTor.ASM.BusinessLogic.MSI
{
    class DefaultDir
    {
        private FileName _dst;
        private FileName _src;

        public DefaultDir(string dir_name)
        {
            // The greedy first group splits on the last colon, so "a:b:c" gives target "a:b" and
            // source "c". A value with nothing on one side of its only colon, such as "a:", does
            // not match and is used whole for both parts.
            Regex exp = new Regex(@"(.+):(.+)");
            Match match = exp.Match(dir_name);
            if (match.Success)
            {
                _dst = new FileName(match.Groups[1].ToString());
                _src = new FileName(match.Groups[2].ToString());
            }
            else
            {
                _dst = new FileName(dir_name);
                _src = new FileName(dir_name);
            }
        }

        public FileName Source
        {
            get { return _src;}
        }

		public FileName Target
		{
            get { return _dst; }
        }

        public string MSIString
        {
            get
            {
                if (_dst.MSIString == _src.MSIString)
                {
                    return _dst.MSIString;
                }
                return _dst.MSIString + ":" + _src.MSIString;
            }
        }
    }
}
