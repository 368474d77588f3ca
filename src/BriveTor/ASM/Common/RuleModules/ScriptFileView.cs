/*
 * Declares the enum of stored data kinds, the file type enum whose HTML, Markup and
 * ExternalJavascript names are aliases sharing Webpage's and Script's values, and the minimal
 * captured-file contract.
 */
namespace BriveTor.ASM.Common.RuleModules
{
    public enum FileDataType
    {
        Binary = 5,
        LargeBinary = 6,
        LargeText = 7

    }

    public interface ICaptureFile
    {
        FileType FileType
        {
            get;
            set;
        }
        string Text { get; }

    }

    public enum FileType
    {
        Webpage = 0,
        Script = 1,
        // the names the IE module's rules use
        HTML = Webpage,
        Markup = Webpage,
        ExternalJavascript = Script,
        JPEG = 2
        
    }
}
