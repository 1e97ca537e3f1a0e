namespace Diag.Collect.Win.Api.FileSystem
{
    /// <summary>What kind of program a file is, as its header (or extension) tells.</summary>
    public enum ExecutableFileType
    {
        NotExecutable = 0,
        DosExecutableMZ,
        DosExecutableNE,
        WindowsExecutableNT,
        ConsoleExecutableNT,
        WindowsExecutablePE,
    }
}
