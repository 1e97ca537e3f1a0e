/*
 * In-memory holder for one logged action. Create copies its fields into a new SdLogAction but
 * stamps the time at creation.
 */
using System;
using Realms;

namespace Diag.Database.Models.DalreLin
{
    public sealed class SdLogActionCache : IRealmObjectCache
    {
        public int Id { get; set; }

        public DateTimeOffset DateTimeUtc { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }

        public string ProductShortNameStr { get; set; }

        public string StageStr { get; set; }

        public string StatusStr { get; set; }

        public string StatusMessage { get; set; }

        public RealmObject Create()
        {
            // DateTimeUtc is not copied. The new record takes the current UTC time when Create
            // runs, so it stores the moment of conversion.
            return new SdLogAction
            {
                Id = Id,
                DateTimeUtc = DateTime.UtcNow,
                Description = Description,
                Name = Name,
                ProductShortNameStr = ProductShortNameStr,
                StageStr = StageStr,
                StatusStr = StatusStr,
                StatusMessage = StatusMessage
            };
        }
    }
}
