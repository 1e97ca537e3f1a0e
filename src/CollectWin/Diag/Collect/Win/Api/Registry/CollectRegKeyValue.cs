/*
 * Empty abstract base whose protected constructor allows only derived types to create instances.
 */
using Diag.Database;
using Diag.Script;

// ReSharper disable once CheckNamespace
namespace Diag.Collect.Win.Api.Registry
{
    public abstract class CollectRegKeyValue
    {
        protected CollectRegKeyValue()
        {
        }
    }
}
