/*
 * Abstract base for sources that list SdArchive records for an ISdFile. It is set up for
 * polymorphic JSON, so serialized data can name either subclass by its type discriminator.
 */
using Diag.Database.Models.DalreLin;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Diag.Script
{
    [JsonPolymorphic(UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FallBackToNearestAncestor)]
    [JsonDerivedType(typeof(LogFileArchiveFile), "Diag.Script.LogFileArchiveFile")]
    [JsonDerivedType(typeof(LogFileArchivePath), "Diag.Script.LogFileArchivePath")]
    public abstract class LogFileSource
    {
        abstract public IEnumerable<SdArchive> GetSdArchive(ISdFile sdFile);
    }
}
