/*
 * Finds the SdArchive records for a file path template. The template is expanded through the
 * shared SdMap values, and each resulting path is turned into an id by Sha256OsId with the
 * platform id. Archives whose DatabaseTypeId equals that id are yielded, while a null expansion is
 * passed through as null. The reader stays open until enumeration finishes or the enumerator is
 * disposed.
 */
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Realms;
using System.Collections.Generic;
using System.IO;

namespace Diag.Script
{
    public class LogFileArchiveFile : LogFileSource
    {
        public string File
        {
            get;
            set;
        }

        public override IEnumerable<SdArchive> GetSdArchive(ISdFile sdFile)
        {
            // The map is loaded here only if it is still empty.
            FromSdMap.Init(sdFile, false);

            var fromSdMap = new FromSdMap();

            using (var dbReader = sdFile.DbFile.GetDbReader())
            {
                foreach (var file in fromSdMap.From(File))
                {
                    if (file == null)
                    {
                        yield return null;
                        continue;
                    }

                    var dbId = file.Sha256OsId(sdFile.DbFile.PlatformId); ;

                    var archiveKey = "DatabaseTypeId == $0";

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
