/*
 * Lists the files directly inside one folder, filtered by a wildcard, and passes each full path to
 * a caller's callback, with an optional state object handed through unchanged. The overloads
 * without a wildcard forward to the wildcard ones with "*.*", and subfolders are not visited.
 */
using System.IO;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Walks through the files of the folder provided and calls a user defined delegate
    /// function for each file
    /// </summary>
    public class FileWalker
    {
        public delegate void VisitFileDelegate(string aFilepath);
        public delegate void VisitFileStateDelegate(string aFilepath, object aState);

        public FileWalker()
        {
        }

        public void VisitFiles(string aDir, VisitFileDelegate aCallback)
        {
            VisitFiles(aDir, "*.*", aCallback);
        }

        public void VisitFiles(string aDir, string aWildcard, VisitFileDelegate aCallback)
        {
            // GetFiles builds the whole list before any callback runs, so files a callback adds or
            // removes in aDir do not change this pass, and a missing folder throws before any
            // callback.
            string[] files = Directory.GetFiles(aDir, aWildcard);
            foreach (string f in files)
            {
                aCallback(f);
            }
        }

        public void VisitFiles(string aDir, VisitFileStateDelegate aCallback, object aState)
        {
            VisitFiles(aDir, "*.*", aCallback, aState);
        }

        public void VisitFiles(string aDir, string aWildcard, VisitFileStateDelegate aCallback, object aState)
        {
            string[] files = Directory.GetFiles(aDir, aWildcard);
            foreach (string f in files)
            {
                aCallback(f, aState);
            }
        }

    }
}
