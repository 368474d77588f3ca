using BriveTor.ASM.Common.RuleModules.webapps;

namespace BriveTor.ASM.Common.RuleModules
{
    /// <summary>
    /// A captured web file as IE shows it: with the document mode IE7 and IE8 render it in.
    /// </summary>
    public class IECaptureFile : CaptureFile
    {
        /// <summary>
        /// The two modes are kept exactly as given; nothing here derives one from the other.
        /// </summary>
        public IECaptureFile(string appId, string fileId, string fileInfoId, string fileName, string path, ref FileDataContent content, Modes ie7Mode, Modes ie8Mode, FileType fileType)
            : base(appId, fileId, fileInfoId, fileName, path, ref content, fileType)
        {
            IE7Mode = ie7Mode;
            IE8Mode = ie8Mode;
        }

        public Modes IE7Mode { get; private set; }
        public Modes IE8Mode { get; private set; }
    }
}
