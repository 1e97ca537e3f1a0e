/*
 * Icon sizes whose numeric values match their names: 16, 24 and 32.
 */
namespace Diag.Ui.Lib
{
    public enum IconSize
    {
        Size16 = 16,
        Size24 = 24,
        Size32 = 32
    }
}
