using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;


namespace BriveTor.ASM.Utilities
{
    /// <summary>
    /// 7zip commandline utility
    /// </summary>
    internal class _7Zip
    {
        /// <summary>
        /// The file path of the 7zip executable
        /// </summary>
        private string _exe_path;

        /// <summary>
        /// Empty 7zip constructor, checks the global program files directory for a 7zip installation
        /// Set the ExePath property after Construction to set a specific path to use.
        /// </summary>
        public _7Zip()
        {
            // Look in the global program files directory

            string programFilesPath = Environment.GetEnvironmentVariable("ProgramW6432");
            // ProgramW6432 gives the 64-bit Program Files folder even to a 32-bit process; it is
            // unset where there is no such folder.
            if (string.IsNullOrEmpty(programFilesPath)) programFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

            programFilesPath = Path.Combine(programFilesPath, "7-Zip\\7z.exe");

            // If 7z.exe is not found the path stays null, and ExeIsCompatible then reports false.
            if (File.Exists(programFilesPath))
            {
                _exe_path = programFilesPath;
            }
        }

        /// <summary>
        /// Construct the 7zip object with a specific path to the 7z.exe file
        /// </summary>
        /// <param name="exe_path">File path of the 7z.exe file</param>
        public _7Zip(string exe_path)
        {
            _exe_path = exe_path;
        }

        /// <summary>
        /// Gets/Sets the 7z.exe file path
        /// </summary>
        public string ExePath
        {
            get { return _exe_path; }
            set { _exe_path = value; }
        }

        /// <summary>
        /// Gets the file version info, useful for validating the 7z.exe provided
        /// </summary>
        public FileVersionInfo ExeVersion
        {
            get
            {
                return FileVersionInfo.GetVersionInfo(ExePath);
            }
        }


        /// <summary>
        /// Gets whether the provided 7zip version is compatible for this utility.
        /// </summary>
        public bool ExeIsCompatible
        {
            get
            {
                bool isCompatible = false;

                // Only the file's existence is checked; the version is not inspected.
                if (File.Exists(_exe_path))
                {
                    isCompatible = true;
                }

                return isCompatible;
            }
        }

        /// <summary>
        /// Removes double quotes, which can't occur in a path, so a value stays inside its quoted argument
        /// </summary>
        /// <param name="value">The value to be placed between quotes</param>
        /// <returns>The value without double quotes</returns>
        private static string StripQuotes(string value)
        {
            // A null value gives an empty quoted argument in the command line.
            return value == null ? null : value.Replace("\"", string.Empty);
        }

        /// <summary>
        /// List the files in the provided archive, with support for paths within the archive.
        /// </summary>
        /// <param name="archive">The path to the ZIP archive</param>
        /// <returns>A list of the files in the archive</returns>
        public List<string> ListFiles(string archive)
        {
            List<string> fileList = new List<string>();

            // Start a new Command Line process
            ProcessStartInfo start_info = new ProcessStartInfo(_exe_path, "l -y \"" + StripQuotes(archive) + "\"");

            start_info.UseShellExecute = false;
            start_info.CreateNoWindow = true;
            start_info.WindowStyle = ProcessWindowStyle.Hidden;
            start_info.RedirectStandardOutput = true;

            Process process = Process.Start(start_info);
            // The output is read to the end before waiting, because waiting first can block once
            // 7z fills the redirected output buffer.
            string outStr = process.StandardOutput.ReadToEnd();

            process.WaitForExit(10 * 1000);
            if (outStr.Contains("\nErrors: " ))
            {
                throw new ApplicationException("7zip Errors were detected: " + outStr);
            }

            // Parse the string and get the list of files
            string fileListDivider = "------------------- ----- ------------ ------------  ------------";
            // The listing sits between two identical divider lines; if only the first is found, an
            // empty list is returned without an error.
            int firstDivider = outStr.IndexOf(fileListDivider);
            if (firstDivider != -1)
            {
                int secondDivider = outStr.IndexOf(fileListDivider, firstDivider + fileListDivider.Length);
                if (secondDivider != -1)
                {
                    // Get the file list
                    int startIndex = firstDivider + fileListDivider.Length;
                    outStr = outStr.Substring(startIndex, secondDivider - startIndex);

                    // Split and parse
                    string[] split = outStr.Split(new char[] { '\n' });
                    foreach (string s in split)
                    {
                        // The name starts after the fixed-width date, attribute, size and
                        // compressed columns, at character 53.
                        int fnStart = ("------------------- ----- ------------ ------------  ").Length;

                        if (s.Length > fnStart)
                        {
                            string dirName = s.Substring(fnStart);
                            // Splitting on '\n' leaves the '\r' of Windows line endings, which is
                            // trimmed here.
                            fileList.Add(dirName.TrimEnd(new char[] { '\r' }));
                        }
                    }
                }
            }
            else
            {
                throw new ApplicationException("Incompatible 7z.exe output detected: " + outStr);
            }

            return fileList;
        }


        /// <summary>
        /// Extract the provided files into a specified directory
        /// </summary>
        /// <param name="archive">The path to the ZIP archive</param>
        /// <param name="dest_folder">The destination folder</param>
        public List<string> ExtractFiles(string archive, string dest_folder)
        {
            List<string> extractedFiles = new List<string>();

            // Start a new Command Line process
            ProcessStartInfo start_info = new ProcessStartInfo(_exe_path, "x -y \"" + StripQuotes(archive) + "\" -o\"" + StripQuotes(dest_folder) + "\"");

            start_info.UseShellExecute = false;
            start_info.CreateNoWindow = true;
            start_info.WindowStyle = ProcessWindowStyle.Hidden;
            start_info.RedirectStandardOutput = true;

            Process process = Process.Start(start_info);
            string outStr = process.StandardOutput.ReadToEnd();

            process.WaitForExit(10 * 1000);
            // Success is judged only by this line in the output; the exit code is not read.
            if (!outStr.Contains("\nEverything is Ok"))
            {
                throw new ApplicationException("7zip Errors were detected: " + outStr);
            }

            string[] rows = outStr.Split(new char[] { '\n' });

            foreach (string r in rows)
            {
                string prefix = "Extracting  ";

                int prefixLength = prefix.Length; 

                // Only lines starting with this prefix, two spaces included, are collected, so
                // other output lines are ignored.
                if (r.Length > prefixLength)
                {
                    if (r.StartsWith(prefix))
                    {
                        string tmpString = r.Substring(prefixLength);
                        extractedFiles.Add(tmpString.TrimEnd(new char[] { '\r' }));
                    }
                }
            }

            return extractedFiles;
        }
    }
}
