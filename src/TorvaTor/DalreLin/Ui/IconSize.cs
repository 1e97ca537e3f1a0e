namespace DalreLin.Ui;

/// <summary>
/// The icon sizes.
/// </summary>
public enum IconSize
{
    /// <summary>
    /// The 16x16 size.
    /// </summary>
    Size16 = 16,

    /// <summary>
    /// The 24x24 size.
    /// </summary>
    Size24 = 24,

    /// <summary>
    /// The 32x32 size.
    /// </summary>
    Size32 = 32
}
