namespace Diag.Collect.Win.Api.Registry
{
    /// <summary>
    /// The kind of a registry value; the numbers are the Win32 REG_* type codes, so a type read
    /// from a raw registry record (a Registry.pol file) casts straight to it.
    /// </summary>
    public enum RegValueKind : uint
    {
        None = 0,
        String = 1,
        ExpandString = 2,
        Binary = 3,
        Dword = 4,
        DwordBigEndian = 5,
        Link = 6,
        MultiString = 7,
        ResourceList = 8,
        FullResourceDescriptor = 9,
        ResourceRequirementsList = 10,
        Qword = 11,
    }
}
