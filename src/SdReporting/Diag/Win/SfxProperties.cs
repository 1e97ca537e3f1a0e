/*
 * Holds five fixed TorvaTor file names as internal constants and creates one shared instance,
 * exposed through the static Current property, that has no state of its own.
 */
namespace Diag.Win
{
    class SfxProperties
    {
        internal const string TorvaTor7z = "TorvaTor.7z";
        internal const string TorvaTorExe = "TorvaTor.exe";
        internal const string TorvaTorCat = "TorvaTor.cat";
        internal const string TorvaTorSfxExe = "TorvaTorSfx.exe";
        internal const string TorvaTorJson = "TorvaTor.json";

        public SfxProperties()
        {
        }

        internal static SfxProperties Current { get; } = new SfxProperties();
    }
}
