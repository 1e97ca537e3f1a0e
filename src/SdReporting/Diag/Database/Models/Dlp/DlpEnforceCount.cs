// Missing piece: a stored count keyed by what was counted (e.g. "Application.BtwuiExt.exe").
using Realms;

namespace Diag.Database.Models.Dlp
{
    public sealed class DlpEnforceCount : RealmObject
    {
        [PrimaryKey]
        public string Id { get; set; }

        public long Count { get; set; }
    }
}
