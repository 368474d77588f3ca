using System;

namespace BriveTor.ASM.Import
{
    /// <summary>
    /// A path that could not be read while searching folders, and why.
    /// </summary>
    internal class ErrorEntry : EventArgs
    {
        public string Path { get; private set; }
        public string Message { get; private set; }

        public ErrorEntry(string path, string message)
        {
            Path = path;
            Message = message;
        }

        /// <summary>
        /// Used as the list box text in FolderImportDialog, in the form "path: message".
        /// </summary>
        public override string ToString()
        {
            return Path + ": " + Message;
        }
    }
}
