/*
 * Flags enum of destination databases. Since the values are 1 and 2, UserData | UiDb gives 3,
 * meaning both.
 */
using System;

namespace Diag.Lang
{
    [Flags]
    public enum DestDbType
    {
        UserData = 1,
        UiDb = 2,
    }
}
