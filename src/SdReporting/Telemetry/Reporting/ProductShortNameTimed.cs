/*
 * ProductShortName payload with an added Seconds count; the schema version stays the inherited 0.
 */
namespace Diag.Telemetry.Reporting
{
    public class ProductShortNameTimed : ProductShortName
    {
        public long Seconds { get; set; }

        public ProductShortNameTimed()
        {
        }

        public ProductShortNameTimed(string shortName, string sessionId) : base(shortName, sessionId)
        {
        }
    }
}
