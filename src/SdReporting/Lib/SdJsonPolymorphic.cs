/*
 * Declares an empty class with no members.
 */
namespace Diag.Lib;

public class SdJsonPolymorphic
{
}
