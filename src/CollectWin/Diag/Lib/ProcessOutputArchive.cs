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

			var item = new ArchiveText(info.ArchivePath, text);
			userData.Sdz3File.Write(item, dbWriteCmd);

			// Same id rule as every archived item: the path in the archive and the platform.
			var id = item.PathInArchive.Sha256OsId(userData.DbConfig.PlatformId);
			var now = DateTimeOffset.Now;
			dbWriteCmd.Enqueue(new SdArchiveCache
			{
				Id = id,
				ArchivePath = info.ArchivePath,
				DatabaseTypeStr = SdArchiveDatabaseType.None.ToString(),
				DatabaseTypeId = string.Empty,
				DirId = string.Empty,
				EncodingTypeStr = info.Encoding.ToString(),
				FormatTypeStr = info.Format.ToString(),
				FsFileCreated = now,
				FsFileModified = now,
				FsFileSize = text.Length,
				Source = source
			}, message);

			var view = new ViewEditorItem(info.ViewPath, id, ViewEditorItem.IdDbType.SdArchiveItem).AsSdView(info.NameSpace);
			dbWriteCmd.Enqueue(view, message);
		}
	}
}
