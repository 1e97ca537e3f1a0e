/*
 * Exposes three version strings as internal constants, with CS1591 warnings suppressed.
 */
#pragma warning disable CS1591

class ProdsWin_ProcessedByFody
{
    internal const string FodyVersion = "6.9.1.0";
    internal const string Realm = "20.1.0.0";
    internal const string ReactiveUI = "19.5.41.25387";
}
