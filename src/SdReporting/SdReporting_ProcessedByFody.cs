/// <summary>
/// Holds the Fody and Realm version strings as constants.
/// </summary>
class SdReporting_ProcessedByFody
{
    internal const string FodyVersion = "6.9.1.0";
    internal const string Realm = "20.1.0.0";
}
