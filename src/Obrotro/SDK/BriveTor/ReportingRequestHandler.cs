/*
 * Declares an import state-change callback taking the Import, its details and the new
 * ProcessingState, plus the details interface.
 */
namespace Obrotro.SDK.BriveTor
{
    public delegate void FileImportStateChangedEventHandler(Import sender, IImportDetails importDetails, ProcessingState processingState);

    public interface IImportDetails
    {
        string SourceFilePath { get; }
    }
}
