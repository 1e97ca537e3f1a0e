// Missing piece: marks the property that identifies a row when it is shown (the model itself
// has no stored primary key).
namespace Diag.Database
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class PresentationPrimaryKeyAttribute : Attribute
    {
    }
}
