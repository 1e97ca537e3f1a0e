/*
 * Declares an empty internal class whose only member is a parameterless constructor.
 */
namespace Diag.Collect.Products.Win.Dlp.Agent
{
  internal class Collect
  {
    public Collect()
    {
    }
  }
}
