namespace BriveTor.ASM.Import
{
    /// <summary>
    /// Progress of searching dropped folders for files to import, shown by the FolderImportDialog.
    /// </summary>
    internal class BrowseProgress
    {
        /// <summary>
        /// Values the dialog reads to report the search.
        /// </summary>
        public string CurrenDirectory { get; set; }
        public int DirsCount { get; set; }
        public int FilesCount { get; set; }
        /// <summary>
        /// True once the folder search has finished.
        /// </summary>
        public bool SearchDone { get; set; }
    }
}
