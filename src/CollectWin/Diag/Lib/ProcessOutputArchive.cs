using System;
using Diag.Database.Models.DalreLin;
using Diag.Script;

namespace Diag.Lib
{
	/// <summary>
	/// Stores what a collect process printed: the text goes into the archive, an SdArchive row
	/// describes it and a text view shows it.
	/// </summary>
	public static class ProcessOutputArchive
	{
		/// <summary>
		/// Archives the standard output alone when IsStandardOutputOnly, else the full output (both
		/// streams, the command and its exit code) under info.ArchivePath, records it with info's
		/// encoding and format and source as its source, and adds an editor view at info.ViewPath
		/// under info.NameSpace.
		/// </summary>
		public static void Archive(this ProcessOutput output, UserData userData, DbWriteCmd dbWriteCmd, Message message,
			ProcessOutputInfo info, string source)
		{
			var text = output.IsStandardOutputOnly ? output.StandardOutput.ToString() : output.FullOutput();

			var id = ArchiveString(text, userData, dbWriteCmd, message, info.ArchivePath, info.Encoding, info.Format, source);

			var view = new ViewEditorItem(info.ViewPath, id, ViewEditorItem.IdDbType.SdArchiveItem).AsSdView(info.NameSpace);
			dbWriteCmd.Enqueue(view, message);
		}

		/// <summary>
		/// Writes text into the archive at archivePath and enqueues the SdArchive row that describes
		/// it with this encoding and format and source as its source; returns the row's id.
		/// </summary>
		public static string ArchiveString(string text, UserData userData, DbWriteCmd dbWriteCmd, Message message,
			string archivePath, SdArchiveEncoding encoding, SdArchiveFormat format, string source)
		{
			var item = new ArchiveText(archivePath, text);
			userData.Sdz3File.Write(item, dbWriteCmd);

			// Same id rule as every archived item: the path in the archive and the platform.
			var id = item.PathInArchive.Sha256OsId(userData.DbConfig.PlatformId);
			var now = DateTimeOffset.Now;
			dbWriteCmd.Enqueue(new SdArchiveCache
			{
				Id = id,
				ArchivePath = archivePath,
				DatabaseTypeStr = SdArchiveDatabaseType.None.ToString(),
				DatabaseTypeId = string.Empty,
				DirId = string.Empty,
				EncodingTypeStr = encoding.ToString(),
				FormatTypeStr = format.ToString(),
				FsFileCreated = now,
				FsFileModified = now,
				FsFileSize = text.Length,
				Source = source
			}, message);

			return id;
		}
	}
}
