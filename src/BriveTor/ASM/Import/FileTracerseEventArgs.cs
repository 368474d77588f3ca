using System;
using System.Collections.Generic;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Import
{
    /// <summary>
    /// Raised by the FileTraverser after each folder; setting Cancel stops the search.
    /// </summary>
    internal class FileTracerseEventArgs : EventArgs
    {
        public string CurrenDir { get; private set; }
        public int TotalDirsTraversed { get; private set; }
        /// <summary>
        /// The traverser's own list, which keeps growing as the search goes on; it is not a copy
        /// taken for this event.
        /// </summary>
        public List<FileInfoEx> FoundFiles { get; private set; }
        public bool Cancel { get; set; }

        public FileTracerseEventArgs(string currentDir, int totalDirsTraversed, List<FileInfoEx> foundFiles)
        {
            CurrenDir = currentDir;
            TotalDirsTraversed = totalDirsTraversed;
            FoundFiles = foundFiles;
        }
    }
}
