/*
 * Archives an in-memory payload, given as a string, a MemoryStream or a byte array, as one package
 * part. Unlike file entries, the LZ4 encoding happens in OnAdd: the payload is encoded into a
 * private memory buffer, which is then copied into a new uncompressed part. Compress only reports
 * earlier failures, and Completed disposes the buffer.
 */
using Diag.Archive;
using Diag.Database;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Lib;
using Diag.Script;
using K4os.Compression.LZ4.Streams;
using System;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Text;

namespace Diag
{
    public sealed class ArchiveText : ArchiveItem
    {
        public const string Documents = "Documents";
        private readonly string _value;
        /// <summary>
        /// The caller's stream; OnAdd rewinds it but does not dispose it.
        /// </summary>
        private readonly MemoryStream _msValue;
        private readonly byte[] _bytes;
        private ArchiveDataType _archiveDataType;
        /// <summary>
        /// Holds the LZ4 output past the encoder's disposal; Completed disposes it, so OnAdd cannot
        /// be repeated after Completed.
        /// </summary>
        private readonly Stream _stream = new MemoryStream();

        public ArchiveText(string pathInArchive, string value)
            : base(pathInArchive)
        {
            _value = value;
            _archiveDataType = ArchiveDataType.String;
        }

        public ArchiveText(string pathInArchive, MemoryStream msValue)
            : base(pathInArchive)
        {
            _msValue = msValue;
            _archiveDataType = ArchiveDataType.MemoryStream;
        }

        public ArchiveText(string pathInArchive, byte[] bytes)
            : base(pathInArchive)
        {
            _bytes = bytes;
            _archiveDataType = ArchiveDataType.ByteArray;
        }

        protected override void OnAdd(Package zipFile, IDbQueue dbQueue, SdOs.PlatformId platformId)
        {
            string step = nameof(ArchiveText) + "." + nameof(OnAdd) + " 1";
            try
            {
                // leaveOpen keeps _stream usable after the encoder is disposed, and that disposal
                // at the end of this block finishes the LZ4 frame, so _stream is read only after
                // it.
                using (var lz4Target = LZ4Stream.Encode(_stream, leaveOpen: true))
                {
                    step = nameof(ArchiveText) + "." + nameof(OnAdd) + " 2";
                    switch (_archiveDataType)
                    {
                        case ArchiveDataType.String:
                            step = nameof(ArchiveText) + "." + nameof(OnAdd) + " 2a";
                            // A null string is stored as an empty UTF-8 payload.
                            using (var sourceStream = new MemoryStream(Encoding.UTF8.GetBytes(_value ?? "")))
                                sourceStream.CopyTo(lz4Target);
                            break;
                        case ArchiveDataType.MemoryStream:
                            step = nameof(ArchiveText) + "." + nameof(OnAdd) + " 2b";
                            // Rewinding means the whole stream is copied, wherever the caller left
                            // its position.
                            _msValue.Position = 0;
                            _msValue.CopyTo(lz4Target);
                            break;
                        case ArchiveDataType.ByteArray:
                            step = nameof(ArchiveText) + "." + nameof(OnAdd) + " 2c";
                            using (var sourceStream = new MemoryStream(_bytes))
                                sourceStream.CopyTo(lz4Target);
                            break;
                    }
                }

                step = nameof(ArchiveText) + "." + nameof(OnAdd) + " 3";
                _stream.Position = 0;
                // No existing part is deleted first; CreatePart throws if the URI is already in
                // the package, and the catch below then sets IsCompressedError.
                PackagePart part = zipFile.CreatePart(Sdz3File.CreateUri(PathInArchive), "", CompressionOption.NotCompressed);
                step = nameof(ArchiveText) + "." + nameof(OnAdd) + " 4";
                using (var destinationStream = part.GetStream())
                    _stream.CopyTo(destinationStream);

                // Turns true only after the part has been fully written.
                IsCompressed = true;
                step = nameof(ArchiveText) + "." + nameof(OnAdd) + " 5";
            }
            catch (Exception ex)
            {
                // The step text names the last stage reached, e.g. the suffix "2b" means the
                // failure came while encoding a MemoryStream payload. The exception is also passed
                // to SendTelemetry.
                string msg = "step: " + step + ", PathInArchive: " + PathInArchive;
                LogFile.Current.Write(ex, msg);
                ex.SendTelemetry(new ObjectName().FullName, msg);
                IsCompressedError = true;
            }
            // don't dispose the zipFile, that's done where it's created.
        }

        public override void Completed()
        {
            _stream.Close();
            _stream.Dispose();
        }

        /// <summary>
        /// Nothing to prepare because encoding is done in OnAdd; this only reports a stop or an
        /// earlier failure.
        /// </summary>
        public override bool Compress(Sdz3FileDir sdz3FileDir, IDbQueue dbQueue)
        {
            // process was terminated.
            if (ScanError.IsError)
                return false;

            /// <see cref="FileNotExistException"/>
            if (IsCompressedError)
                return false;
            return true;
        }

        private enum ArchiveDataType
        {
            MemoryStream,
            String,
            ByteArray
        }
    }
}
