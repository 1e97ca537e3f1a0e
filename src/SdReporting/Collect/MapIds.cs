/*
 * Builds, once per instance, a lookup from map ids to values for one product and queues each entry
 * as an SdMap record for the database. A subclass supplies the product and the name-to-value pairs
 * for a platform. Ids combine the product, map type and name, so a lookup by name rebuilds the
 * same id. Until Create has run, every lookup reports not found with an empty value.
 */
using System;
using System.Collections.Generic;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using static Diag.SdOs;

namespace Diag.Collect
{
    /// <summary>
    /// This class defines no equality, so two instances with the same type and name are different
    /// dictionary keys.
    /// </summary>
    public class MapName
    {
        public SdMap.Enums.MapType MapType { get; set; }
        public string Name { get; set; }

        public MapName(SdMap.Enums.MapType mapType, string name)
        {
            MapType = mapType;
            Name = name;
        }
    }

    public abstract class MapIds
    {
        protected abstract ProductName.ProductShortName ProductShortName { get; }
        readonly object _lock = new object();
        bool _isCreated;
        Dictionary<string, string> _mapDirs;

        protected abstract Dictionary<MapName, string> OnCreateDictionary(PlatformId platformId);

        public string CreateId(SdMap.Enums.MapType mapType, string name)
        {
            return SdMap.CreateId(ProductShortName, mapType, name);
        }

        public void Create(IDbConfig dbConfig)
        {
            // Once creation has finished, callers return here without taking the lock.
            if (_isCreated) return; // Create only once

            // The dictionary is built outside the lock, and only the caller that passes the second
            // check uses it.
            var mapsNameDirs = OnCreateDictionary(dbConfig.PlatformId);
            lock (_lock)
            {
                // This is rechecked under the lock so that a caller that waited does not rebuild
                // the map.
                if (_isCreated) return; // Double check

                _mapDirs = new Dictionary<string, string>();
                SdMap.CreateId(ProductShortName, SdMap.Enums.MapType.Cmd, string.Empty);

                foreach (var item in mapsNameDirs)
                {
                    var id = SdMap.CreateId(ProductShortName, item.Key.MapType, item.Key.Name);
                    var map = new SdMap
                    {
                        Id = id,
                        ProductShortNameStr = ProductShortName.ToString(),
                        Name = item.Key.Name,
                        Value = item.Value,
                        MapTypeStr = item.Key.MapType.ToString()
                    };
                    // Dictionary.Add throws on a repeated id, so two entries that yield the same
                    // id stop creation before _isCreated is set.
                    _mapDirs.Add(map.Id, map.Value);
                    DbWrite.Enqueue(map);
                }

                // All entries are queued first and then handed to DbWrite.Add with the config.
                // _isCreated is set only after that call returns, so a throw leaves a later Create
                // free to run again.
                DbWrite.Add(dbConfig, false);
                _isCreated = true;
            }
        }

        public void Load(IDbConfig userDbDataDb)
        {
            throw new NotImplementedException();
        }

        protected string LookUpByName(SdMap.Enums.MapType mapType, string name)
        {
            // A missing entry becomes an empty string, so callers cannot tell it apart from a
            // stored empty value.
            if (!TryLookUpByName(mapType, name, out var value)) return string.Empty;
            return value;
        }

        public bool TryLookUpByName(SdMap.Enums.MapType mapType, string name, out string value)
        {
            if (_mapDirs == null)
            {
                value = string.Empty;
                return false;
            }

            var id = SdMap.CreateId(ProductShortName, mapType, name);
            return TryLookupById(id, out value);
        }

        public bool TryLookupById(string id, out string value)
        {
            // _mapDirs stays null until Create has run.
            if (_mapDirs != null) return _mapDirs.TryGetValue(id, out value);
            value = string.Empty;
            return false;
        }
    }

}
