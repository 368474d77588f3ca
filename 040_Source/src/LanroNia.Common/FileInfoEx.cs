using System.IO;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// A file chosen for import, (a file or a folder a search found) with the execution profile to install (capture) it with, if one was named
    /// </summary>
    public class FileInfoEx
    {
        public FileInfoEx(FileSystemInfo file)
            : this(file, null)
        {
        }

        public FileInfoEx(FileSystemInfo file, string executionProfile)
        {
            File = file;
            ExecutionProfile = executionProfile;
        }

        public FileSystemInfo File { get; private set; }

        public string ExecutionProfile { get; private set; }
    }
}
