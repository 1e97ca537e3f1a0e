/*
 * A plain property bag mirroring SepAgentCcPath's stored fields. Create copies its five values,
 * unchanged and without decryption, into a new unmanaged SepAgentCcPath that can then be added to
 * a realm.
 */
using Diag.Lib;

namespace Diag.Database.Models.Sep
{
        public sealed class SepAgentCcPathCache : IRealmObjectCache
        {
                public string? Id { get; set; }
                public string? ParentId { get; set; }
                public int OrderedIndex { get; set; }
                public string? Path { get; set; }
                public string? Name { get; set; }
                public Realms.RealmObject Create() => new SepAgentCcPath
                {
                        Id = Id,
                        ParentId = ParentId,
                        OrderedIndex = OrderedIndex,
                        Path = Path,
                        Name = Name,
                };
        }
}
