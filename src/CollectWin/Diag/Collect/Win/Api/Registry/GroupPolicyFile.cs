/*
 * Parses binary registry-value files marked by the PReg signature and queues one database row per
 * value record. OnExecute expands the configured directories, opens File in each one and checks
 * the signature. It then skips the version and calls ReadValue until the stream ends. ReadValue
 * consumes one bracketed, semicolon-delimited record, and CreateValue turns the raw bytes into
 * display strings by value type. Every row from one file shares its path and a platform-scoped
 * hash of that path. Cancellation is checked once per directory; any other exception is logged and
 * ends the whole command with an error result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Diag.Collect.Scripts;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;

namespace Diag.Collect.Win.Api.Registry
{
    public class GroupPolicyFile : DbWriteCmd
    {
        /// <summary>
        /// Compared with the first UInt32 of the file, read little-endian, so the four characters
        /// appear in file order as 'P','R','e','g'.
        /// </summary>
        private const uint SIGNATURE = 0x67655250; // 'PReg'
        
        public override string NameSpace => (new ObjectName()).Namespace;
        public override Unique Unique => Unique.Global;
        public string Dir { get; set; }
        /// <summary>
        /// Passed to DirsAndFiles.ExpandDir together with Dir to produce the list of directories
        /// that OnExecute visits.
        /// </summary>
        public List<Expand> DirExpands { get; set; } = new List<Expand>();
        public string File { get; set; }
        /// <summary>
        /// Only the Native flag is tested here; when it is set, file-system redirection is turned
        /// off around the existence check and the read.
        /// </summary>
        public OsRedirection OsRedirection { get; set; }

        /// <summary>
        /// Reads File in every expanded Dir: a missing file, or one without the PReg signature, is
        /// skipped. The native view is read with WOW64 file redirection off.
        /// </summary>
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                var platformId = userData.DbConfig.PlatformId;
                foreach (var dir in DirsAndFiles.ExpandDir(this, DirExpands, Dir))
                {
                    message.CheckCancellation();
                    var path = Path.Combine(dir, File);
                    // The using scope covers both File.Exists and the whole read, so both see the
                    // same file-system view.
                    using (new DisableWow64(OsRedirection.HasFlag(OsRedirection.Native)))
                    {
                        if (!System.IO.File.Exists(path)) continue;

                        // Encoding.Unicode makes every ReadChar consume one two-byte UTF-16 code
                        // unit, which matches the delimiters and strings in the record layout.
                        using (var reader = new BinaryReader(System.IO.File.OpenRead(path), Encoding.Unicode))
                        {
                            if (reader.ReadUInt32() != SIGNATURE) continue;
                            // Read only to move the stream past the header to the first record.
                            reader.ReadUInt32(); // version
                            // Computed once per file and stamped on every row that file produces.
                            var sourceId = path.Sha256OsId(platformId);
                            // Records are read back to back with no count; a truncated final
                            // record throws EndOfStreamException, which the generic catch logs,
                            // ending the command.
                            while (reader.BaseStream.Position < reader.BaseStream.Length)
                                ReadValue(reader, path, sourceId);
                        }
                    }
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName(), LogType.Exception);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        /// <summary>
        /// Fields must be read in the fixed order [key;valueName;type;size;data]; the delimiter
        /// characters are consumed but never checked.
        /// </summary>
        private void ReadValue(BinaryReader reader, string source, string sourceId)
        {
            reader.ReadChar();  // '['
            var keyName = ReadString(reader);
            reader.ReadChar();  // ';'
            ReadString(reader); // valueName
            reader.ReadChar();  // ';'
            var type = (RegValueKind) reader.ReadUInt32();
            reader.ReadChar();  // ';'
            // Byte length of the data that follows, not a character count.
            var size = reader.ReadUInt32();
            reader.ReadChar();  // ';'
            // The uint is cast to int for ReadBytes; near the end of the stream ReadBytes can
            // return fewer than size bytes.
            var bytes = reader.ReadBytes((int)size);
            reader.ReadChar();  // ']'
            // ignore valueName on purpose
            var value = CreateValue(type, bytes);
            value.KeyPath = keyName;
            value.Type = type.ToString();
            value.Source = source;
            value.SourceId = sourceId;
            Enqueue(value);
        }
        
        /// <summary>
        /// Builds the row's Value, and sometimes Expanded, from the raw bytes; the caller fills in
        /// key path, type and source.
        /// </summary>
        private WinGroupPolicyFileValueCache CreateValue(RegValueKind type, byte[] bytes)
        {
            var value = new WinGroupPolicyFileValueCache();
            switch (type)
            {
                case RegValueKind.String:
                case RegValueKind.ExpandString:
                    // Trailing NUL terminators are trimmed, so the bytes 41 00 00 00 become "A".
                    value.Value = Encoding.Unicode.GetString(bytes).TrimEnd('\0');
                    // For ExpandString, Expanded holds the same unexpanded text; for String it
                    // stays null.
                    value.Expanded = type == RegValueKind.ExpandString 
                        ? value.Value : null;
                    break;
                case RegValueKind.Dword:
                    // Uses machine byte order; for example, the bytes 01 00 00 00 give "1". Fewer
                    // than four bytes make BitConverter throw, and OnExecute's catch handles it.
                    value.Value = BitConverter.ToUInt32(bytes, 0).ToString();
                    break;
                case RegValueKind.Qword:
                    value.Value = BitConverter.ToUInt64(bytes, 0).ToString();
                    break;
                case RegValueKind.MultiString:
                    value.Value = ToRealmObject.MultiString(bytes);
                    // Value holds the decoded strings from ToRealmObject.MultiString, while
                    // Expanded keeps a hex dump of the raw bytes.
                    value.Expanded = BytesAsString(bytes);
                    break;
                default:
                    value.Value = BytesAsString(bytes); 
                    break;
            }
            return value;
        }

        /// <summary>
        /// Reads UTF-16 characters up to a NUL, which is consumed but not returned; a NUL first
        /// gives an empty string.
        /// </summary>
        private static string ReadString(BinaryReader reader)
        {
            char ch;
            var str = string.Empty;
            while ((ch = reader.ReadChar()) != '\0')
                str += ch;
            return str;
        }

        private string BytesAsString(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
                return string.Empty;
            // Hex dump with spaces, so { 0x0A, 0xFF } becomes "0A FF"; null or empty input gives
            // an empty string.
            return BitConverter.ToString(bytes).Replace("-", " ");
        }
    }
}
