namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc
{
    /// <summary>
    /// Names the value kinds of the Cc settings store. The number is passed to the native library
    /// (as I4) to say how a value is read, and comes back in each value it returns.
    /// </summary>
    public static class CcDtoHelper
    {
        public enum CcValueType
        {
            Unknown = 0,
            Dword = 1,
            String = 2,
            FileTime = 3,
            ULong = 4,
            Binary = 5,
        }
    }
}
