using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using Diag.Database.Models.DalreLin;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    /// <summary>
    /// The HTML half of DatXlt: the decrypted XML of a dat file is transformed, archived beside
    /// the dat file and linked to it.
    /// </summary>
    internal partial class DatXlt
    {
        /// <summary>
        /// The HTML record carries the dat file's databaseTypeId, so the viewer offers it as another
        /// version of the same file. Content that is not XML (a decryption message) or fails the
        /// transform is logged and gets no HTML.
        /// </summary>
        internal void AddHtml(DatFiles datFiles, string file, string databaseTypeId, string xlt, byte[] fileBytes, SdOs.PlatformId platformId)
        {
            try
            {
                var doc = new XmlDocument();
                using (var xml = new MemoryStream(fileBytes))
                {
                    doc.Load(xml);
                }

                byte[] htmlBytes;
                using (var html = new MemoryStream())
                {
                    _transforms[xlt].Transform(doc, null, html);
                    htmlBytes = html.ToArray();
                }

                var htmlName = Path.GetFileName(file) + ".html";
                var archive = new ArchiveText($"{ArchiveFile.FileSystem}/{_sepConfigDir}/{htmlName}", _userDb.EncryptionKey.EncryptAsBytes(htmlBytes));
                _userDb.Sdz3File.Write(archive, datFiles);

                datFiles.Enqueue(new SdArchiveCache
                {
                    Id = archive.PathInArchive.Sha256OsId(platformId),
                    ArchivePath = archive.PathInArchive,
                    DatabaseTypeStr = SdArchiveDatabaseType.FileSystem.ToString(),
                    DatabaseTypeId = databaseTypeId,
                    DirId = _sepConfigDirId,
                    EncodingTypeStr = SdArchiveEncoding.UTF8.ToString(),
                    FormatTypeStr = SdArchiveFormat.Html.ToString(),
                    IsTransformed = true,
                    IsEncrypted = true,
                    Path = _sepConfigDir,
                    Name = htmlName,
                    Extension = ".html",
                    ProductShortNameStr = ProductName.ProductShortName.SepAgent.ToString(),
                    FamilyShortNameStr = FamilyName.FamilyShortName.Sep.ToString(),
                    Source = _uniqueName
                });

                // Only serdef.dat itself carries the profile settings; its backup and the files
                // sharing its transform do not.
                if (string.Equals(Path.GetFileName(file), "serdef.dat", StringComparison.OrdinalIgnoreCase))
                {
                    ParseSerDefDatInfo(doc);
                }
            }
            catch (Exception ex) when (ex is XmlException || ex is XsltException)
            {
                ex.LogDatabase(datFiles);
            }
        }
    }
}
