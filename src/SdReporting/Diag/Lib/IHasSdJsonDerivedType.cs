namespace Diag.Lib
{
    /// <summary>
    /// Marks a class whose SdJsonDerivedType attributes register it for polymorphic JSON; startup
    /// collects the attributes of every type that implements this.
    /// </summary>
    public interface IHasSdJsonDerivedType
    {
    }
}
