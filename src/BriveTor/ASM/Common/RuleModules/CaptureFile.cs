using System.Linq;
using BriveTor.ASM.Common.RuleModules.spt;
using BriveTor.ASM.Common.RuleModules.webapps;

namespace BriveTor.ASM.Common.RuleModules
{
    /// <summary>
    /// A file's text together with the data type it is stored as.
    /// </summary>
    public struct FileDataContent
    {
        public string Content;
        public FileDataType DataType;
    }
    /// <summary>
    /// Interface which enforces:
    /// - the ability to retrieve zones from a file
    /// </summary>
    public interface INeedZones
    {
        string Zones { get; set; }
    }

    /// <summary>
    /// A file of a captured web application, as the file views read it from the database:
    /// the application and file it belongs to and its text.
    /// </summary>
    public class CaptureFile : ICaptureFile, System.IDisposable
    {
        private readonly string _text;

        /// <summary>
        /// Only Content and DataType are read from the content.
        /// </summary>
        public CaptureFile(string appId, string fileId, string fileInfoId, string fileName, string path, ref FileDataContent content, FileType fileType)
        {
            AppID = appId;
            FileID = fileId;
            FileInfoID = fileInfoId;
            FileName = fileName;
            Path = path;
            DataType = content.DataType;
            FileType = fileType;
            // A null content becomes an empty string, so Text is never null.
            _text = content.Content ?? string.Empty;
        }

        public string AppID { get; private set; }
        public string FileID { get; private set; }
        public string FileInfoID { get; private set; }
        public string FileName { get; private set; }
        public string Path { get; private set; }
        public FileDataType DataType { get; private set; }
        /// <summary>
        /// The only property that can be changed after construction.
        /// </summary>
        public FileType FileType { get; set; }

        public string Text
        {
            get { return _text; }
        }

        // the file holds nothing but its text: the views dispose of it once queued, and the rules still read it
        public void Dispose()
        {
        }
    }
}
