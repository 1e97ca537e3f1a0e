/*
 * Carries one archived file's path, format, encoding and encryption flag to the UI, copied from
 * either a database record or a non-database record.
 */
using Diag.Database.Models.DalreLin;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.CustomControls
{
    public class SdArchiveUiDto : ReactiveObject
    {
        public string ArchivePath { get; set; }
        public bool IsArchiveError { get; set; }
        /// <summary>
        /// IsSelected and Format raise change notifications; EditorItemVm uses IsSelected to mark
        /// which of several copies is shown.
        /// </summary>
        [Reactive] public bool IsSelected { get; set; }
        public string DatabaseTypeStr { get; set; }
        public string DatabaseTypeId { get; set; }
        public SdArchiveEncoding Encoding { get; set; }
        [Reactive] public SdArchiveFormat Format { get; set; }
        public bool IsEncrypted { get; set; }

        public SdArchiveUiDto()
        {
        }

        public SdArchiveUiDto(SdArchive sdArchive)
        {
            ArchivePath = sdArchive.ArchivePath;
            Encoding = sdArchive.EncodingType;
            Format = sdArchive.FormatType;
            IsEncrypted = sdArchive.IsEncrypted;
            IsArchiveError = sdArchive.IsArchiveError;
            DatabaseTypeId = sdArchive.DatabaseTypeId;
            DatabaseTypeStr = sdArchive.DatabaseTypeStr;
        }

        /// <summary>
        /// Leaves IsArchiveError false and both database type fields null, since only the path,
        /// encoding, format and encryption flag are copied.
        /// </summary>
        public SdArchiveUiDto(SdArchiveNonDb sdArchiveNonDb)
        {
            ArchivePath = sdArchiveNonDb.ArchivePath;
            Encoding = sdArchiveNonDb.EncodingType;
            Format = sdArchiveNonDb.FormatType;
            IsEncrypted = sdArchiveNonDb.IsEncrypted;
        }
    }
}
