/*
 * Reads an AOT installation package and builds an Installation object from the actions recorded in
 * it. parse loads the whole file into a byte array and an uppercase hex string, then reads the
 * product name from fixed header offsets. It then runs one regular expression per action kind over
 * the hex string, halving each match's index to get a byte offset. From that offset, get_strings
 * reads length-prefixed ASCII strings out of the byte array. Path-like strings go through
 * canonicalise_replaceables, progress and warnings go to the Logger, and the ITask is polled
 * between stages so that a cancel throws TaskCancelled.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Text.RegularExpressions;
using TaskManager;

namespace Installation
{
	/// <summary>
	/// Holds one file path and one logger. Each call to parse replaces installation with a new
	/// object, so read installation only after parse returns.
	/// </summary>
	internal class AOTParser
	{
        /// <summary>
        /// parse only ever chooses REG_SZ, REG_BINARY or REG_DWORD. The file's type codes are
        /// mapped to these by the switch in parse, not by casting, so this numbering is the enum's
        /// own.
        /// </summary>
        private enum RegistryValueTypes
        {
            REG_SZ = 0,
            REG_EXPAND_SZ,
            REG_MULTI_SZ,
            REG_BINARY,
            REG_DWORD
        }

        private Logger _logger;
        private string _file;

        /// <summary>
        /// Null until parse runs, then filled in as each action kind is found.
        /// </summary>
        private Installation _installation;

        private bool _cancelled;

        internal AOTParser(string file_p, Logger logger_p)
		{
            logger = logger_p;
            file = file_p;
		}

        public Logger logger
        {
            get
            {
                return _logger;
            }
            set
            {
                _logger = value;
            }
        }

        public string file
        {
            get
            {
                return _file;
            }
            set
            {
                _file = value;
            }
        }

        public Installation installation
        {
            get
            {
                return _installation;
            }
        }

        /// <summary>
        /// Splits the byte into two nibbles and offsets each from the ASCII code of '0' or 'A',
        /// giving uppercase digits. For example, 0x3C gives hi 3 and lo 12, which yields "3" and
        /// "C".
        /// </summary>
        public static char[] to_hex(byte b, ASCIIEncoding ascii)
        {
            byte zero = ascii.GetBytes("0")[0];
            byte A = ascii.GetBytes("A")[0];

            byte[] ret = new byte[] { 0x0, 0x0 };

            int hi = b >> 4;
            int lo = b & 0xF;

            if (hi < 10)
                ret[0] = (byte)(zero + hi);
            else
                ret[0] = (byte)(A + hi - 10);

            if (lo < 10)
                ret[1] = (byte)(zero + lo);
            else
                ret[1] = (byte)(A + lo - 10);

            return ascii.GetChars(ret);
        }

        private void cancel()
        {
            _cancelled = true;
        }

        private bool cancelled
        {
            get 
            { 
                return _cancelled; 
            }
            set 
            { 
                _cancelled = value; 
            }
        }

        /// <summary>
        /// Builds installation from the file in stages: header, copy file, create folder, ini file,
        /// create reg key, then set reg value. Each stage's matches are decoded from the byte
        /// array, and the final object is dumped to the log.
        /// </summary>
        public void parse(ITask task)
        {
            Byte [] fileBytes;
            FileStream fileStream;

            ASCIIEncoding ascii = new ASCIIEncoding();

            StringBuilder hex;



            // The finally block closes the stream even when the cancellation check inside the try
            // throws.
            fileStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
            // Created before the first cancellation check, so a cancelled parse still leaves a
            // new, partly filled object in installation.
            _installation = new Installation();
            _installation.properties.Set("MsiSourceFormat", "AOT");

            if (task.cancelled)
                throw new TaskManager.TaskCancelled();

            
            fileBytes = new Byte[fileStream.Length];

            fileStream.Read(fileBytes, 0, (int)fileStream.Length);


            // Capacity and maximum capacity are both twice the file length, which to_hex fills
            // exactly at two characters per byte.
            hex = new StringBuilder((int)(fileStream.Length * 2), (int)(fileStream.Length * 2));
            }
            finally
            {
                fileStream.Close();
            }

            if (task.cancelled)
                throw new TaskManager.TaskCancelled();

            foreach (Byte b in fileBytes)
                hex.Append(to_hex(b, ascii));

            if (task.cancelled)
                throw new TaskManager.TaskCancelled();

            string hexString;

            hexString = hex.ToString();

            long offset;
            
            int index0 = 36; //header stuff

            offset = index0;

            //Get the package name
            string[] gotStrings;

            // Each string is a 4-byte length followed by its bytes. For a first string "Setup",
            // the second string starts at 36 + 4 + 5 + 12 = 57. If the first read fails,
            // ProductName is not set at all; if the second read fails or is empty, the file name
            // is used instead.
            if (get_strings(fileBytes, offset, 1, out gotStrings))
            {
                //install name size + install name + install name null length
                offset += (4 + gotStrings[0].Length + 12/*unkn*/);

                //Get the source path for the package
                if (get_strings(fileBytes, offset, 1, out gotStrings) && gotStrings[0].Length > 0)
                {
                    installation.properties.Set("ProductName", gotStrings[0]);
                }
                else
                {
                    installation.properties.Set("ProductName", Path.GetFileName(file));
                }
            }

            // Matches a little-endian dword whose upper three bytes are zero, that is, a value
            // from 0 to 255, such as "1A000000" for 26.
            Regex twoHex = new Regex("[0-9a-fA-F]" + "[0-9a-fA-F]" + "000000"); // 00000000;
            // Matches any dword as eight hex digits.
            Regex eightHex = new Regex("[0-9a-fA-F]" + "[0-9a-fA-F]" + "[0-9a-fA-F]" + "[0-9a-fA-F]" + "[0-9a-fA-F]" + "[0-9a-fA-F]" + "[0-9a-fA-F]" + "[0-9a-fA-F]"); // FFFFFFFF;

            //Process the copy file actions
            logger.StatusLineTwo = "Parsing for copy file actions";
            logger.LogStream.WriteLine("Parsing for copy file actions");
            logger.LogTimestamp();

            // A copy action is dword 1, dword 1, two arbitrary dwords, and then a small dword.
            // That last dword is captured because it is the length prefix of the source string.
            Regex copyActionsRegex = new Regex("0100000001000000" + eightHex.ToString() + eightHex.ToString() + "(" + twoHex.ToString() + ")");

            MatchCollection matches = copyActionsRegex.Matches(hexString);

            foreach (Match setLocationMatch in matches)
            {
                // Hex character index divided by two gives the byte offset into fileBytes; for
                // example, a group at character 120 is byte 60.
                offset = setLocationMatch.Groups[1].Index / 2;

                if (get_strings(fileBytes, offset, 2, out gotStrings))
                {
                    try
                    {
                        // The source is kept as read and only the target is canonicalised. An
                        // exception from add_file_copy is caught here and logged so the remaining
                        // matches are still processed.
                        installation.add_file_copy(gotStrings[0], canonicalise_replaceables(gotStrings[1], logger));
                    }
                    catch (Exception)
                    {
                        // The logged offset is the byte position where the whole pattern starts,
                        // printed in hex.
                        logger.LogStream.WriteLine("  !!!Warning failed to parse copy file action at offset: 0x{0}\r\n      src: {1}\r\n      target: {2}", (setLocationMatch.Index / 2).ToString("X"), gotStrings[0], canonicalise_replaceables(gotStrings[1], logger));
                        logger.HasWarnings = true;
                    }
                }
                else
                {
                    logger.LogStream.WriteLine("  !!!Warning failed to parse copy file action at offset: 0x{0}", (setLocationMatch.Index / 2).ToString("X"));
                    logger.HasWarnings = true;
                }
            }

            // The count is of regex matches, so it includes the ones that failed to parse and were
            // only warned about.
            logger.LogStream.WriteLine("  Found {0} copy file actions", matches.Count);
            logger.LogTimestamp();
            logger.LogStream.WriteLine();


            if (task.cancelled)
                throw new TaskManager.TaskCancelled();

            //Process the create folder actions
            logger.StatusLineTwo = "Parsing for create folder actions";

            logger.LogStream.WriteLine("Parsing for create folder actions");
            logger.LogTimestamp();
            logger.LogStream.WriteLine();

            // Same layout as the copy pattern except for the leading code 2 and a small third
            // dword. The captured dword is the length prefix of the single folder path.
            copyActionsRegex = new Regex("0200000001000000" + eightHex.ToString() + twoHex.ToString() + "(" + twoHex.ToString() + ")");

            matches = copyActionsRegex.Matches(hexString);

            foreach (Match setLocationMatch in matches)
            {
                offset = setLocationMatch.Groups[1].Index / 2;

                if (get_strings(fileBytes, offset, 1, out gotStrings))
                {
                    installation.add_folder_creation(canonicalise_replaceables(gotStrings[0], logger));
                }
                else
                {
                    logger.LogStream.WriteLine("  !!!Warning failed to parse create folder action at offset: 0x{0}", (setLocationMatch.Index / 2).ToString("X"));
                    logger.HasWarnings = true;
                }
            }

            logger.LogStream.WriteLine("Found {0} create folder actions", matches.Count);
            logger.LogTimestamp();
            logger.LogStream.WriteLine();

            if (task.cancelled)
                throw new TaskManager.TaskCancelled();

            //Process the ini file actions
            logger.StatusLineTwo = "Parsing for ini file actions";

            logger.LogStream.WriteLine("Parsing for ini file actions");
            logger.LogTimestamp();
            logger.LogStream.WriteLine();

            copyActionsRegex = new Regex("0300000001000000" + eightHex.ToString() + twoHex.ToString() + "(" + twoHex.ToString() + ")");

            matches = copyActionsRegex.Matches(hexString);

            foreach (Match setLocationMatch in matches)
            {
                offset = setLocationMatch.Groups[1].Index / 2;

                // Reads four consecutive strings, and only the last one is canonicalised.
                if (get_strings(fileBytes, offset, 4, out gotStrings))
                {
                    installation.add_ini_set_values(gotStrings[0], gotStrings[1], gotStrings[2], canonicalise_replaceables(gotStrings[3], logger));
                }
                else
                {
                    logger.LogStream.WriteLine("  !!!Warning failed to parse ini file action at offset: 0x{0}", (setLocationMatch.Index / 2).ToString("X"));
                    logger.HasWarnings = true;
                }
            }

            logger.LogStream.WriteLine("Found {0} ini file actions", matches.Count);
            logger.LogTimestamp();
            logger.LogStream.WriteLine();

            if (task.cancelled)
                throw new TaskManager.TaskCancelled();

            //Process the create reg key actions
            logger.StatusLineTwo = "Parsing for create reg key actions";

            logger.LogStream.WriteLine("Parsing for create reg key actions");
            logger.LogTimestamp();
            logger.LogStream.WriteLine();

            copyActionsRegex = new Regex("0600000001000000" + eightHex.ToString() + twoHex.ToString() + "(" + twoHex.ToString() + ")");

            matches = copyActionsRegex.Matches(hexString);

            foreach (Match setLocationMatch in matches)
            {
                offset = setLocationMatch.Groups[1].Index / 2;

                // Requires more than five characters before taking Substring(0, 5), so the
                // Substring cannot throw. A bare "HKEY_" is rejected, and the prefix test ignores
                // case.
                if ((get_strings(fileBytes, offset, 1, out gotStrings)) && gotStrings[0].Length > 5 && 0 == string.Compare(gotStrings[0].Substring(0, 5), "HKEY_", true))
                {
                    installation.add_reg_key_creation(gotStrings[0]);
                }
                else
                {
                    logger.LogStream.WriteLine("  !!!Warning failed to parse create reg key action at offset: 0x{0}", (setLocationMatch.Index / 2).ToString("X"));
                    logger.HasWarnings = true;

                }
            }

            logger.LogStream.WriteLine("Found {0} create reg key actions", matches.Count);
            logger.LogTimestamp();
            logger.LogStream.WriteLine();

            if (task.cancelled)
                throw new TaskManager.TaskCancelled();

            //Process the set reg value actions
            logger.StatusLineTwo = "Parsing for set reg value actions";

            logger.LogStream.WriteLine("Parsing for set reg value actions");
            logger.LogTimestamp();
            logger.LogStream.WriteLine();

            // value_type captures the registry type code, and string_start captures the length
            // prefix of the first string that follows it.
            copyActionsRegex = new Regex("0500000001000000" + eightHex.ToString() + twoHex.ToString() + "(?<value_type>" + twoHex.ToString() + ")(?<string_start>" + twoHex.ToString() + ")");

            matches = copyActionsRegex.Matches(hexString);

            foreach (Match setLocationMatch in matches)
            {
                string valueTypeHex;
                RegistryValueTypes valueType;

                int numStrings;

                uint data_size;
                byte[] binaryValue;
                int j;

                valueTypeHex = setLocationMatch.Groups["value_type"].Value;
                valueType = RegistryValueTypes.REG_SZ;
                // The hex string comes from to_hex, so it holds only uppercase digits and these
                // exact literals compare correctly. Binary and DWORD values carry two strings (key
                // and name) before their data. Codes 2, 6 and any unrecognised code are read as
                // three strings: key, name and string data.
                switch (valueTypeHex)
                {
                    case "01000000":
                        valueType = RegistryValueTypes.REG_BINARY;
                        numStrings = 2;
                        break;

                    case "03000000":
                        valueType = RegistryValueTypes.REG_DWORD;
                        numStrings = 2;
                        break;

                    case "02000000":
                    case "06000000":
                    default:
                        numStrings = 3;
                        break;
                }

                // Unlike the other stages, this starts after the value type code rather than at
                // it.
                offset = setLocationMatch.Groups["string_start"].Index / 2;

                if (get_strings(fileBytes, offset, numStrings, out gotStrings))
                {
                    if (valueType != RegistryValueTypes.REG_SZ)
                    {
                        // Skips both 4-byte length prefixes and both strings; ASCII decoding is
                        // one byte per character, so GetByteCount equals the length read. For
                        // example, a 10-character key and a 4-character name advance the offset by
                        // 8 + 10 + 4 = 22 to reach the data size dword.
                        offset += (8 + ascii.GetByteCount(gotStrings[0]) + ascii.GetByteCount(gotStrings[1]));

                        data_size = to_uint(fileBytes, offset);

                        offset += 4;

                        if (valueType == RegistryValueTypes.REG_DWORD)
                        {
                            // The DWORD value is always read as the next four bytes, whatever
                            // data_size says.
                            installation.add_reg_set_values(gotStrings[0], gotStrings[1], to_uint(fileBytes, offset));
                        }
                        else
                        {
                            // Copies exactly data_size bytes starting just after the size field.
                            binaryValue = new Byte[data_size];

                            for (j = 0; j < data_size; j++)
                                binaryValue[j] = fileBytes[offset + j];

                            installation.add_reg_set_values(gotStrings[0], gotStrings[1], binaryValue);
                        }
                    }
                    else
                    {
                        // The key string is passed unchanged, while the name and the data are
                        // canonicalised.
                        installation.add_reg_set_values(gotStrings[0], canonicalise_replaceables(gotStrings[1], logger), canonicalise_replaceables(gotStrings[2], logger));
                    }
                }
                else
                {

                    logger.LogStream.WriteLine("  !!!Warning failed to parse set reg value action at offset: 0x{0}", (setLocationMatch.Index / 2).ToString("X"));
                    logger.HasWarnings = true;
                }
            }

            logger.LogStream.WriteLine("Found {0} set reg value actions", matches.Count);
            logger.LogTimestamp();
            logger.LogStream.WriteLine();

            // The full Installation is written to the log and the stream is flushed, so the log
            // holds everything parsed even if the caller stops here.
            logger.LogStream.WriteLine("Dumping Installation class");
            logger.LogStream.WriteLine("-------------------------------");
            logger.LogStream.WriteLine(installation.ToString());
            logger.LogStream.WriteLine();
            logger.LogStream.WriteLine("-------------------------------");
            logger.LogStream.WriteLine("Finished Dumping Installation class");
            logger.LogStream.WriteLine();
            logger.LogStream.WriteLine();

            logger.LogStream.Flush();
		}

        /// <summary>
        /// Little-endian decode of four bytes. For example, 05 00 00 00 gives 5, and 00 01 00 00
        /// gives 256.
        /// </summary>
        private uint to_uint(byte[] bytes, long offset)
        {
            return (bytes[offset]) + (bytes[offset + 1] * 0x100u) + (bytes[offset + 2] * 0x100u * 0x100u) + (bytes[offset + 3] * 0x100u * 0x100u * 0x100u);
        }

        /// <summary>
        /// Reads string_count strings one after another, each a 4-byte length followed by that many
        /// ASCII bytes. Any exception, such as reading past the end of the array, makes it return
        /// false, and ret may then be only partly filled.
        /// </summary>
        private bool get_strings(byte[] bytes, long offset, int string_count,  out string[] ret)
        {
            uint length;
            ret = new string[string_count];
            ASCIIEncoding ascii = new ASCIIEncoding();

            try
            {
                for (int i = 0; i < string_count; i++)
                {
                    length = to_uint(bytes, offset);

                    offset = offset + 4;

                    // A length above int.MaxValue turns negative in the int cast, and GetString
                    // throws on it. A length running past the end of the array also throws. Both
                    // cases end in a false return.
                    ret[i] = ascii.GetString(bytes, (int)offset, (int)length);

                    offset = offset + length;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts a string into Windows Installer formatted text. Literal brackets are escaped
        /// first, then %*NAME% tokens become folder properties, and any leftover %*word% token
        /// becomes [word] with a logged warning.
        /// </summary>
        public static string canonicalise_replaceables(String str, Logger logger)
        {
            // Marker strings keep the second replacement from touching brackets added by the
            // first. For example, "a[b]" becomes "a[\[]b[\]]", the formatted-text escape for
            // literal brackets. This escaping runs before the token replacements, so the brackets
            // those add are left unescaped.
            str = str.Replace("[", @"*****\[%%%%%");
            str = str.Replace("]", @"*****\]%%%%%");
            str = str.Replace("*****", "[");
            str = str.Replace("%%%%%", "]");

            // The form with a trailing backslash must be replaced first; otherwise the bare form
            // would match inside it. With this order, "%*WINDIR%\win.ini" becomes
            // "[WindowsFolder]win.ini".
            str = str.Replace(@"%*WINDIR%\", @"[WindowsFolder]");
            str = str.Replace(@"%*WINDIR%", @"[WindowsFolder]\.");

            str = str.Replace(@"%*WINSYSDIR%\", @"[SystemFolder]");
            str = str.Replace(@"%*WINSYSDIR%", @"[SystemFolder]\.");

            str = str.Replace(@"%*WINSYS16DIR%\", @"[System16Folder]");
            str = str.Replace(@"%*WINSYS16DIR%", @"[System16Folder]\.");

            str = str.Replace(@"%*PROGRAMFILES%\", @"[ProgramFilesFolder]");
            str = str.Replace(@"%*PROGRAMFILES%", @"[ProgramFilesFolder]\.");
            // Does not clash with the %*PROGRAMFILES% replacements above, because those need a '%'
            // straight after "PROGRAMFILES".
            str = str.Replace(@"%*PROGRAMFILESCOMMON%", @"[ProgramFilesFolder]Common Files");

            str = str.Replace(@"%*USERPROFILE%", @"[PersonalFolder]..");

            str = str.Replace(@"%*APPDATA%\", @"[AppDataFolder]");
            str = str.Replace(@"%*APPDATA%", @"[AppDataFolder]\.");

            str = str.Replace(@"%*FAVORITES%\", @"[FavoritesFolder]");
            str = str.Replace(@"%*FAVORITES%", @"[FavoritesFolder]..");

            str = str.Replace(@"%*FONTS%\", @"[FontsFolder]");
            str = str.Replace(@"%*FONTS%", @"[FontsFolder]..");

            str = str.Replace(@"%*COMMONAPPDATA%\", @"[CommonAppDataFolder]");
            str = str.Replace(@"%*COMMONAPPDATA%", @"[CommonAppDataFolder]..");

            str = str.Replace(@"%*CommonAppData%\", @"[CommonAppDataFolder]");
            str = str.Replace(@"%*CommonAppData%", @"[CommonAppDataFolder]..");

            str = str.Replace(@"%*COMMONDESKTOP%\", @"[DesktopFolder]");
            str = str.Replace(@"%*COMMONDESKTOP%", @"[DesktopFolder]..");

            str = str.Replace(@"%*COMMONPROGRAMS%\", @"[ProgramMenuFolder]");
            str = str.Replace(@"%*COMMONPROGRAMS%", @"[ProgramMenuFolder]..");

            str = str.Replace(@"%*MYPICTURES%\", @"[MyPicturesFolder]");
            str = str.Replace(@"%*MYPICTURES%", @"[MyPicturesFolder]..");

            str = str.Replace(@"%*PERSONAL%\", @"[PersonalFolder]");
            str = str.Replace(@"%*PERSONAL%", @"[PersonalFolder]..");

            str = str.Replace(@"%*PROGRAMS%\", @"[ProgramsFolder]");
            str = str.Replace(@"%*PROGRAMS%", @"[ProgramsFolder]..");

            str = str.Replace(@"%*TEMPDIR%\", @"[TempFolder]");
            str = str.Replace(@"%*TEMPDIR%", @"[TempFolder]..");

            // Catches any %*word% token left after the known names. Replacements above are
            // case-sensitive, so a known name in other letter case also ends up here.
            Regex rx = new Regex(@"\%\*([\w]+)\%");

            MatchCollection mc = rx.Matches(str);

            foreach(Match m in mc)
            {
                if (m.Success)
                {
                    string replacement = "[" + m.Groups[1].Value + "]";
                    // Replace changes every occurrence at once. A token that appears twice is
                    // rewritten on its first match but logged for each match.
                    str = str.Replace(m.Value, replacement);
                    logger.LogStream.WriteLine("  !!!An unknown property was found. Replaced {0} with {1}", m.Value, replacement);
                    logger.HasWarnings = true;
                }
            }

            return str;

        }
    }
}
