/*
 * JSON payload, schema version 0, naming one product by short name together with a session id. The
 * parameterless constructor lets it be built where only new() is allowed.
 */
namespace Diag.Telemetry.Reporting
{
    public class ProductShortName : JsonPingVersion
    {
        #region public

        public override int CurrentJsonVersion => 0;

        public string ShortName { get; set; }

        public string SessionId { get; set; }

        public ProductShortName()
        {
        }

        public ProductShortName(string shortName, string sessionid)
        {
            ShortName = shortName;
            SessionId = sessionid;
        }
        #endregion
    }
}
