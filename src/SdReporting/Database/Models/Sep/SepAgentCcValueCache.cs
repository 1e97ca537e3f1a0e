/*
 * A plain property bag for SepAgentCcValue. Create copies its five values, ParentId through Str,
 * unchanged into a new unmanaged SepAgentCcValue, setting no other members.
 */
namespace Diag.Database.Models.Sep
{
        public sealed class SepAgentCcValueCache : IRealmObjectCache
        {
                public string? ParentId { get; set; }
                public int OrderedIndex { get; set; }
                public string? Name { get; set; }
                public string? StrType { get; set; }
                public string? Str { get; set; }
                public Realms.RealmObject Create() => new SepAgentCcValue
                {
                        ParentId = ParentId,
                        OrderedIndex = OrderedIndex,
                        Name = Name,
                        StrType = StrType,
                        Str = Str,
                };
        }
}
