/*
 * Lt appends "_LT": "NoData" becomes "NoData_LT", an enum uses its name, and null gives "_LT".
 */
using System;

namespace Diag.Lang
{
    public static class ExtensionMethods
    {
        public static string Lt(this string str)
        {
            return str + "_LT";
        }
        public static string Lt(this Enum enumValue)
        {
            return enumValue.ToString().Lt();
        }
    }
}
