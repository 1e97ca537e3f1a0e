/*
 * The translation context of text: not translated, UI or data. Zero, the default, is
 * NotTranslated.
 */
namespace Diag.Lang
{
    public enum LtContext
    {
        NotTranslated = 0,
        Ui = 1,
        Data = 2,
    }
}
