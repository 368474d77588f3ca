using System;
using System.Collections.Generic;
using System.IO;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Import
{
    /// <summary>
    /// Searches folders and their subfolders for the files to import, reporting each folder searched
    /// and each folder that could not be read.
    /// </summary>
    internal class FileTraverser
    {
        public event EventHandler<FileTracerseEventArgs> OnDirectoryTraversed;
        public event EventHandler<ErrorEntry> OnErrorOccured;

        private readonly IEnumerable<string> _folders;
        private int _dirsTraversed;
        private bool _cancelled;

        public FileTraverser(IEnumerable<string> folders)
        {
            _folders = folders;
            FoundFiles = new List<FileInfoEx>();
        }

        public List<FileInfoEx> FoundFiles { get; private set; }

        public void Start()
        {
            foreach (string folder in _folders)
            {
                if (_cancelled)
                    break;
                Traverse(new DirectoryInfo(folder));
            }
        }

        private void Traverse(DirectoryInfo dir)
        {
            DirectoryInfo[] subDirs;
            // A folder that cannot be read is reported and skipped together with its subfolders.
            // Files added before GetDirectories failed stay in FoundFiles.
            try
            {
                foreach (FileInfo file in dir.GetFiles())
                    FoundFiles.Add(new FileInfoEx(file));
                subDirs = dir.GetDirectories();
            }
            catch (Exception ex)
            {
                if (OnErrorOccured != null)
                    OnErrorOccured(this, new ErrorEntry(dir.FullName, ex.Message));
                return;
            }

            // Counts only folders that were read.
            _dirsTraversed++;
            if (OnDirectoryTraversed != null)
            {
                var args = new FileTracerseEventArgs(dir.FullName, _dirsTraversed, FoundFiles);
                OnDirectoryTraversed(this, args);
                // A handler that sets Cancel stops the search after this folder, so the remaining
                // subfolders and root folders are skipped.
                _cancelled = args.Cancel;
            }

            foreach (DirectoryInfo subDir in subDirs)
            {
                // Checked before each subfolder, so a cancel set deeper in the recursion unwinds
                // every level.
                if (_cancelled)
                    return;
                Traverse(subDir);
            }
        }
    }
}
