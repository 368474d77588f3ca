using System.IO;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// A file chosen for import, (a file or a folder a search found) with the execution profile to install (capture) it with, if one was named
    /// </summary>
    public class FileInfoEx
    {
        /// <summary>
        /// No execution profile named, so ExecutionProfile is null.
        /// </summary>
        public FileInfoEx(FileSystemInfo file)
            : this(file, null)
        {
        }

        public FileInfoEx(FileSystemInfo file, string executionProfile)
        {
            File = file;
            ExecutionProfile = executionProfile;
        }

        /// <summary>
        /// A file or a folder, hence FileSystemInfo rather than FileInfo.
        /// </summary>
        public FileSystemInfo File { get; private set; }

        /// <summary>
        /// Null when no profile was named.
        /// </summary>
        public string ExecutionProfile { get; private set; }

        /// <summary>
        /// The group the file is to be imported into, if one was named
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// A pattern on the file's path whose groups Product, Manufacturer and Version name the product, if one was given
        /// </summary>
        public string ProductPathMappingRegex { get; set; }
    }
}
