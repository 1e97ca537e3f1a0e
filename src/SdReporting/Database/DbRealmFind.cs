/*
 * Declares an empty class with no fields, members or behavior.
 */
namespace Diag.Database
{
  public class DbRealmFind
  {
  }
}
