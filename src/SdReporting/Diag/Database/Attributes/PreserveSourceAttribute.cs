// Missing piece: marks a model property kept as written in the source of the model.
namespace Diag.Database.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class PreserveSourceAttribute : Attribute
    {
        public bool Internal { get; set; }
    }
}
