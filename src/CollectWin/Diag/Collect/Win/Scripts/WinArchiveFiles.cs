/*
 * Windows rules for archiving files: anything that is neither executable nor compressed counts as
 * text. Files ending in .txt or .log are tagged as plain text, and every other file gets the
 * format enum's default value.
 */
using System.IO;
using Diag.Collect.Os.FileSystem;
using Diag.Collect.Scripts;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Database.Models.DalreLin;

namespace Diag.Collect.Win.Scripts
{
    public sealed class WinArchiveFiles : ArchiveAllTextFiles
    {
        protected override bool IsTextFile(string file)
        {
            if (Executable.IsExecutable(file))
                return false;

            if (CompressedFile.IsCompressedFile(file))
                return false;

            return true;
        }

        protected override SdArchiveFormat GetSdArchiveFormat(string file)
        {
            // The extension is lower-cased first, so "APP.LOG" matches ".log".
            var ext = Path.GetExtension(file).ToLower();
            switch (ext)
            {
                case ".txt":
                case ".log":
                    return SdArchiveFormat.PlainText;
            }

            return default(SdArchiveFormat);
        }
    }
}
