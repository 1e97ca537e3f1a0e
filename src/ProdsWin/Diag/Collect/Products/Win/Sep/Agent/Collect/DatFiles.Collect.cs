using System.IO;
using Diag.Archive;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    /// <summary>
    /// The collecting half of DatFiles: each SEP config and state directory gets its own temp
    /// folder and DatXlt; every dat file is decrypted and archived, and a mapped one also gets its
    /// HTML view.
    /// </summary>
    public partial class DatFiles
    {
        /// <summary>
        /// The DatXlt constructor throws when the transforms cannot be loaded; that reaches
        /// OnExecute, which reports it. Cancellation is checked before each directory and file.
        /// </summary>
        private CmdResult CollectDatFiles(UserData userData, Message message)
        {
            _userDb = userData;
            _uniqueName = CreateUniqueName();
            var platformId = userData.DbConfig.PlatformId;

            foreach (var sepConfigDir in GetDatIds(userData))
            {
                message.CheckCancellation();
                // The state directory is not there on every agent.
                if (!Directory.Exists(sepConfigDir))
                {
                    continue;
                }

                _sepConfigDirId = sepConfigDir.Sha256OsId(platformId);
                _tempDirId = Sdz3FileDir.NextTempDirId;
                _datTempDir = Path.Combine(userData.PrivateTemp.Dir, _tempDirId.ToString());
                Directory.CreateDirectory(_datTempDir);
                _DatXlt = new DatXlt(userData, sepConfigDir, _sepConfigDirId, this, _uniqueName);

                // Encrypted dat files decrypt to XML; the text files are archived in the pass below.
                foreach (var pattern in DatSearchPatterns)
                {
                    foreach (var file in Directory.EnumerateFiles(sepConfigDir, pattern))
                    {
                        message.CheckCancellation();
                        if (IsTextFile(file))
                        {
                            continue;
                        }

                        var fileBytes = DecryptDatFile(file);
                        var databaseTypeId = ArchiveBytes(fileBytes, file, FileType.Xml, platformId, sepConfigDir);
                        if (IsHtmlFile(file))
                        {
                            HtmlFile(file, databaseTypeId, fileBytes, platformId);
                        }
                    }
                }

                foreach (var pattern in TextSearchPatterns)
                {
                    foreach (var file in Directory.EnumerateFiles(sepConfigDir, pattern))
                    {
                        message.CheckCancellation();
                        if (!IsTextFile(file))
                        {
                            continue;
                        }

                        ArchiveBytes(DecryptDatFile(file), file, FileType.Text, platformId, sepConfigDir);
                    }
                }
            }

            return CmdResult.Ok();
        }
    }
}
