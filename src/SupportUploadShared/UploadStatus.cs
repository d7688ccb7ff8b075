namespace SupportUploadShared
{
    /// <summary>
    /// Values are consecutive, so a later step always compares greater than an earlier one.
    /// </summary>
    public enum UploadStatus
    {
        // ordered by enum value, which happens to be the Submit wizard page which uses it
        UploadNotStarted = 0,
        RefNoOK = 1,
        DataSelected = 2,
        ZipNoSDCard = 3,
        ZipSaveFailed = 4,
        ZipLocationOK = 5,
        ZipOK = 6,
        UploadInProgress = 7,
        UploadFailed = 8,
        UploadCompleted = 9,
        UploadCancelled = 10
    }
}
