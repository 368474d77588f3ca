namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// The steps of an upload that FileUpload reports to its callback; the import wizard's data doer names them
    /// CalculatingHash, BeginningUpload, EndingUpload, Complete, Cancelled and Failed.
    /// </summary>
    public enum UploadStatus
    {
        HASH_BEGIN,
        HASH_END,
        UPLOAD_BEGIN,
        Uploading,
        UPLOAD_END,
        SUCCEEDED,
        CANCELED,
        FAILED,
        /// <summary>
        /// Each alias shares its value with the name above, so Complete equals SUCCEEDED (5), and a
        /// switch cannot list both as cases.
        /// </summary>
        CalculatingHash = HASH_BEGIN,
        BeginningUpload = UPLOAD_BEGIN,
        EndingUpload = UPLOAD_END,
        Complete = SUCCEEDED,
        Cancelled = CANCELED,
        Failed = FAILED,
    }
}
