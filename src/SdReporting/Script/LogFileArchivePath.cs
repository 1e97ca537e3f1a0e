/*
 * Directory counterpart of LogFileArchiveFile. It expands Dir through the shared SdMap values,
 * hashes each resulting path with Sha256OsId and the platform id, and yields the SdArchive records
 * whose DirId matches, so one directory can return many archives.
 */
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Realms;
using System.Collections.Generic;

namespace Diag.Script
{
    public class LogFileArchivePath : LogFileSource
    {
        public string Dir
        {
            get;
            set;
        }

        public override IEnumerable<SdArchive> GetSdArchive(ISdFile sdFile)
        {
            FromSdMap.Init(sdFile, false);

            var fromSdMap = new FromSdMap();

            using (var dbReader = sdFile.DbFile.GetDbReader())
            {
                foreach (var dir in fromSdMap.From(Dir))
                {
                    var dbId = dir.Sha256OsId(sdFile.DbFile.PlatformId);

                    // $0 is Realm's placeholder for the first value passed to Filter after the
                    // query.
                    var archiveKey = "DirId == $0";

                    var foundArchives = dbReader.All<SdArchive>().Filter(archiveKey, dbId);

                    foreach (var archive in foundArchives)
                    {
                        yield return archive;
                    }
                }
            }
        }
    }
}
