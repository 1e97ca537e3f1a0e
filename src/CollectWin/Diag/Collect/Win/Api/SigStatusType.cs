namespace Diag.Collect.Win.Api
{
    /// <summary>Outcome of an Authenticode check of a file (VerifySig.CheckFile).</summary>
    public enum SigStatusType
    {
        NotChecked = 0,
        ErrorDuringCheck = 1,
        NotPresent = 2,
        Invalid = 3,
        Valid = 4,
        NotSupported = 5
    }
}
