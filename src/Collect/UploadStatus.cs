/// <summary>
/// The result status which the caller should expect
/// </summary>
public enum UploadStatus
{
    /// <summary>
    /// Success
    /// </summary>
    Ok,

    /// <summary>
    /// Canceled
    /// </summary>
    Canceled,

    /// <summary>
    /// Ftp error
    /// </summary>
    FtpError,

    /// <summary>
    /// Exception thrown and not handled by Upload
    /// </summary>
    Exception,

    // NOTE: Keep this command status compatible with Receive.exe upload status.

    /// <summary>
    /// The command is unsupported
    /// </summary>
    UnsupportedCommand,
}
