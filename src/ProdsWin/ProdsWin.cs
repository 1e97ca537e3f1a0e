/// <summary>
/// Names this assembly: the product containers load their scripts from it and tag their log
/// sources with nameof(ProdsWin).
/// </summary>
internal static class ProdsWin
{
}
