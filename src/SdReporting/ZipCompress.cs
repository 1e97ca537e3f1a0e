/*
 * Packs one file into a new zip at dest, overwriting any file there. The zip has a single entry,
 * named from the source file name after SdFileLib.RemoveAllExtensions with ".sdz3" appended.
 */
using System.IO;
using System.IO.Compression;
using Diag.Lib;

namespace Diag
{
    public class ZipCompress : IZipCompress
    {
        public void Compress(string source, string dest)
        {
            string zipFile = Path.GetFileName(SdFileLib.RemoveAllExtensions(source)) + ".sdz3";

            using (FileStream fileStream = new FileStream(dest, FileMode.Create))
            using (ZipArchive archive = new ZipArchive(fileStream, ZipArchiveMode.Create))
            using (BinaryWriter writer = new BinaryWriter(archive.CreateEntry(zipFile).Open()))
            using (FileStream inputStream = new FileStream(source, FileMode.Open))
                inputStream.CopyTo(writer.BaseStream);
        }
    }
}
