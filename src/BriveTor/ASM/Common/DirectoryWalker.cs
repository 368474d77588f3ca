using System.IO;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Walks through a folder and its sub folders and calls a user defined delegate
    /// function for each folder, the folder itself included
    /// </summary>
    public class DirectoryWalker
    {
        public delegate void VisitDirDelegate(string aDirpath);

        /// <summary>
        /// PreOrder visits a folder before its sub folders, PostOrder after them
        /// </summary>
        public enum WalkOrder
        {
            PreOrder,
            PostOrder
        }

        public DirectoryWalker()
        {
        }

        /// <summary>
        /// Recursive, so depth grows with folder nesting. PostOrder hands every sub folder to the
        /// callback before its parent, so a folder is reached only after all of its contents.
        /// </summary>
        public void VisitDirs(string aDir, VisitDirDelegate aCallback, WalkOrder aOrder)
        {
            // A missing path ends that branch with no callback, so a bad root gives no callbacks
            // and no exception.
            if (!Directory.Exists(aDir))
            {
                return;
            }
            if (aOrder == WalkOrder.PreOrder)
            {
                aCallback(aDir);
            }
            foreach (string d in Directory.GetDirectories(aDir))
            {
                VisitDirs(d, aCallback, aOrder);
            }
            if (aOrder == WalkOrder.PostOrder)
            {
                aCallback(aDir);
            }
        }
    }
}
