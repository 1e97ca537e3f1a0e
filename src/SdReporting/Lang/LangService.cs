/*
 * Holds the current language code, starting at "en", in one shared instance; Reactive raises
 * change notifications whenever Iso is set.
 */
using ReactiveUI.Fody.Helpers;
using ReactiveUI;

namespace Diag.Lang
{
    public class LangService : ReactiveObject
    {
        public LangService()
        {
            Iso = IsoEn;
        }
        public const string IsoEn = "en";

        [Reactive]
        public string Iso { get; set; }

        public static LangService Current { get; } = new LangService();
    }
}
