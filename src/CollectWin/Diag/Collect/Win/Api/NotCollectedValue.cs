namespace Diag.Collect.Win.Api
{
    /// <summary>The text stored for a setting when no value of its own could be read.</summary>
    public enum NotCollectedValue
    {
        Unknown,
        Disabled,
        Enabled,
    }
}
