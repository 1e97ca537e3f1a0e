/*
 * Delegate for an action that takes no arguments and returns nothing.
 */
namespace Diag.Collect.Lib
{
    public delegate void SdAction();
}
