/*
 * Holds constant file names used by the package code, plus one shared instance exposed through
 * Current.
 */
namespace Diag.Win
{
    internal class SfxProperties
    {
        internal const string TorvaTor7z = "TorvaTor.7z";
        internal const string TorvaTorExe = "TorvaTor.exe";
        internal const string TorvaTorCat = "TorvaTor.cat";
        internal const string TorvaTorSfxExe = "TorvaTorSfx.exe";
        internal const string TorvaTorJson = "TorvaTor.json";

        internal static SfxProperties Current { get; } = new();
    }
}
