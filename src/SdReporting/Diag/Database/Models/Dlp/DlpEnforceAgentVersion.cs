// Missing piece: a model named only in the schema list of RealmModuleInitializer. Nothing in the
// source writes or reads it, so it holds just its primary key.
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforceAgentVersion : RealmObject
    {
        [PrimaryKey]
        public string Id { get; set; }
    }
}
