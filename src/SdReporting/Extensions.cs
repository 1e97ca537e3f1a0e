/*
 * Adds a shorthand test for whether a product short name is None.
 */
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;

namespace Diag;

public static class Extensions
{
    public static bool IsNone(this ProductName.ProductShortName componentShortName)
    {
        return componentShortName == ProductName.ProductShortName.None;
    }
}
