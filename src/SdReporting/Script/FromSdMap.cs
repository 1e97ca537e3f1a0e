/*
 * Resolves %id% placeholders from SdMap records read out of the database. The id-to-value pairs
 * sit in one static dictionary shared by every instance. Init or InitReadOnly must fill it before
 * GetValue or GetMappedPath can resolve anything; until then, every id is unknown.
 */
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Diag.Script
{
    public class FromSdMap : Expand
    {
        private static object _locker = new object();
        private static readonly Dictionary<string, string> _sdMapDictionary = new Dictionary<string, string>();

        override protected char Delimiter => '%';

        override protected string GetValue(string id)
        {
            if (_sdMapDictionary.TryGetValue(id, out var osVarValue))
            {
                // A nonzero RemoveLastDirs trims trailing segments from the mapped value before it
                // is substituted.
                if (RemoveLastDirs != 0)
                {
                    return RemoveDirs(osVarValue);
                }
                return osVarValue;
            }
            return null;
        }

        public static string GetMappedPath(string mappedPath)
        {
            if (mappedPath.IsNullOrEmpty())
            {
                return mappedPath;
            }

            var fromSdMap = new FromSdMap();

            // Only the first expansion is used. When that expansion is null, as for an unknown id,
            // or there is none, the input comes back unchanged.
            return fromSdMap.From(mappedPath).FirstOrDefault() ?? mappedPath;
        }

        public static void Init(ISdFile sdFile, bool isUpdated = true)
        {
            // With isUpdated false, an already filled dictionary is reused without taking the
            // lock; the check is repeated under the lock before any reload.
            if (!isUpdated && _sdMapDictionary.Count > 0)
            {
                return;
            }

            lock (_locker)
            {
                if (isUpdated || _sdMapDictionary.Count <= 0)
                {
                    // The dictionary is cleared and refilled from every SdMap record, and Add
                    // throws if two records share an Id.
                    _sdMapDictionary.Clear();

                    using (var realmFull = sdFile.DbFile.GetDbReader())
                    {
                        var sdMapModels = realmFull.All<SdMap>();
                        foreach (var model in sdMapModels)
                        {
                            _sdMapDictionary.Add(model.Id, model.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike Init, this method always reloads, and it reads through a reader supplied by the
        /// caller without disposing it.
        /// </summary>
        public static void InitReadOnly(IDbReader dbReader)
        {
            lock (_locker)
            {
                _sdMapDictionary.Clear();
                var sdMapModels = dbReader.All<SdMap>();
                foreach (var model in sdMapModels)
                {
                    _sdMapDictionary.Add(model.Id, model.Value);
                }
            }
        }
    }
}
