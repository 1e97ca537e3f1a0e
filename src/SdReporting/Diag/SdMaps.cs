// Missing piece: the SdMap records of a database (product directories, files, info) by their id.
using System.Text;
using Diag.Database;
using Diag.Database.Models.DalreLin;

namespace Diag
{
    /// <summary>
    /// Ids are "Product.MapType.Name", e.g. "Wss.Dir.ProgramFiles" (see SdMap.CreateId).
    /// </summary>
    public sealed class SdMaps
    {
        private readonly Dictionary<string, SdMap> _maps = new Dictionary<string, SdMap>(StringComparer.OrdinalIgnoreCase);
        private readonly object _lock = new object();

        /// <summary>
        /// Replaces the maps held with those stored in the database.
        /// </summary>
        public void Fill(IDbFile dbFile)
        {
            using (var dbReader = dbFile.GetDbReader())
            {
                var maps = dbReader.All<SdMap>().ToList().Select(m => m.Clone()).ToList();
                lock (_lock)
                {
                    _maps.Clear();
                    foreach (var map in maps)
                    {
                        if (map.Id != null)
                            _maps[map.Id] = map;
                    }
                }
            }
        }

        /// <summary>
        /// The value of the map, or null when there is none.
        /// </summary>
        public string Find(string id)
        {
            return TryFind(id, out var map) ? map.Value : null;
        }

        public bool TryFind(string id, out SdMap sdMap)
        {
            lock (_lock)
            {
                return _maps.TryGetValue(id, out sdMap);
            }
        }

        public bool TryFindValue(string id, out string value)
        {
            var found = TryFind(id, out var map);
            value = found ? map.Value : null;
            return found;
        }

        /// <summary>
        /// Replaces each delimited id (e.g. %Wss.Dir.ProgramFiles%) with its value; an unknown id
        /// stays as written.
        /// </summary>
        public string Expand(string path, char delimiter)
        {
            if (string.IsNullOrEmpty(path))
                return path;

            var parts = path.Split(delimiter);
            var sb = new StringBuilder(parts[0]);
            for (int i = 1; i < parts.Length; i++)
            {
                // Odd parts stand between two delimiters; a last odd part has no closing delimiter.
                if (i % 2 == 1 && i < parts.Length - 1 && TryFindValue(parts[i], out var value))
                    sb.Append(value);
                else
                    sb.Append(delimiter).Append(parts[i]);
            }
            return sb.ToString();
        }
    }
}
