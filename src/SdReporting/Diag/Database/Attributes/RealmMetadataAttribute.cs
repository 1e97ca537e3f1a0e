// Missing piece: marks a model whose Realm helper is generated for it.
namespace Diag.Database.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class RealmMetadataAttribute : Attribute
    {
        public bool GenerateHelper { get; set; }
    }
}
