/*
 * Declares an item that can be added to a System.IO.Packaging package, compressed into an
 * Sdz3FileDir, and marked completed.
 */
using Diag.Database;
using static Diag.SdOs;
using System.IO.Packaging;

namespace Diag.Archive
{
    public interface IArchiveItem
    {
        bool IsCompressed { get; set; }

        void Add(Package package, IDbQueue dbQueue, PlatformId platformId);

        bool Compress(Sdz3FileDir sdz3FileDir, IDbQueue dbQueue);

        void Completed();
    }
}
