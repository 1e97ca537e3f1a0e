/*
 * Pairs an id with a value and queues a list of them as map records for the database, tagging each
 * record with the given source.
 */
using System;
using System.Collections.Generic;

namespace Diag.Database.Models
{
    public class MapIdItem
    {
        public string Id { get; set; }
        public string Value { get; set; }

        public MapIdItem(string id, string value)
        {
            Id = id;
            Value = value;
        }

        public static void Add(IDbConfig dbConfig, string source, List<MapIdItem> mapIdItems)
        {
            try
            {
                // The try covers the whole loop, so an exception is logged and swallowed. Entries
                // queued before the exception stay queued, and the rest are dropped.
                foreach (var mapIdItem in mapIdItems)
                    dbConfig.Enqueue(new DalreLin.SdMapCache(mapIdItem.Id, mapIdItem.Value, source));
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex, null, false);
            }
        }
    }
}
