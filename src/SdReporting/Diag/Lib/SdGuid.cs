namespace Diag.Lib
{
    /// <summary>
    /// New random ids as text, used for session and machine ids.
    /// </summary>
    public static class SdGuid
    {
        /// <summary>
        /// A new GUID in the 36-character "D" form, upper-case unless isLowerCase is set.
        /// </summary>
        public static string Guid(bool isLowerCase = false)
        {
            var guid = System.Guid.NewGuid().ToString("D");
            return isLowerCase ? guid : guid.ToUpperInvariant();
        }
    }
}
