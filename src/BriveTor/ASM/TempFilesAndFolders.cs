using System.IO;
using System.Diagnostics;
using BriveTor.ASM;


namespace BriveTor.ASM
{
    /// <summary>
    /// Placeholder class with methods for mananging temp files, and cleaning up after itself.
    /// </summary>
    static class TempFilesAndFolders
    {
        /// <summary>
        /// Gets the full path to the temp folder
        /// </summary>
        public static string TempFolder
        {
            get
            {
                // Get the users TEMP folder
                string tempPath = Path.GetTempPath();
                tempPath = Path.Combine(tempPath, "lanronia_tmp");

                // Create if it doesn't exist
                DirectoryInfo tmpDir = Directory.CreateDirectory(tempPath);

                // return full path
                return tmpDir.FullName;
            }
        }

        /// <summary>
        /// Move a given file or folder into the temp folder, and return the resulting path
        /// </summary>
        /// <param name="fs_object">File or folder to be moved</param>
        /// <returns>The new location path</returns>
        public static string MoveIntoTempFolder(FileSystemInfo fs_object)
        {
            // folder path
            string destPath = Path.Combine(TempFolder, fs_object.Name);
            
            // Find a path in the temp that doesn't exist already
            int counter = 0; 
            // Each retry appends to the already extended path, so if "a" and "a1" are both taken
            // the next candidate is "a12", not "a2".
            while (Directory.Exists(destPath) || File.Exists(destPath))
                destPath = destPath + (++counter).ToString();

            // Directory.Move also moves a single file, so this one call covers both cases, but it
            // throws if the temp folder is on another volume.
            Directory.Move(fs_object.FullName, destPath);

            return destPath;
        }

        /// <summary>
        /// Delete everything inside a given folder
        /// </summary>
        /// <param name="folder">the path to the folder to be deleted</param>
        public static void DeleteTree(string folder)
        {
            try
            {
                if (Directory.Exists(folder))
                {
                    // get the folder list
                    DirectoryInfo tempFolderInfo = new DirectoryInfo(folder);
                    DirectoryInfo[] folderInfoList = tempFolderInfo.GetDirectories();
                    foreach (DirectoryInfo folderInfo in folderInfoList)
                    {
                        // Subfolders are emptied and removed first so this folder can be removed
                        // without a recursive delete.
                        DeleteTree(folderInfo.FullName);
                    }

                    // get the file list
                    FileInfo[] fileInfoList = tempFolderInfo.GetFiles();
                    foreach (FileInfo fileInfo in fileInfoList)
                    {
                        try
                        {
                            // Read-only files cannot be deleted, so the flag is cleared first; a
                            // file that still fails is skipped so the rest are still removed.
                            fileInfo.Attributes &= ~FileAttributes.ReadOnly;
                            fileInfo.Delete();
                        }
                        catch { }
                    }
                    tempFolderInfo.Attributes &= ~FileAttributes.ReadOnly;
                    // This fails if anything inside could not be removed, and the outer catch then
                    // leaves the folder in place.
                    tempFolderInfo.Delete();
                }
            }
            catch { }
        }

        /// <summary>
        /// Clear the temp folder (all files and subfolders only if there's just one active instance of app running)
        /// </summary>
        public static void ClearTempFolder()
        {
            try
            {
                // The result includes this process, so exactly one means no other instance could
                // be using files in the shared temp folder.
                Process[] lanroniaProcesses = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                if (lanroniaProcesses.Length == 1)
                    DeleteTree(TempFolder);
            }
            catch { }
        }
    }
}
