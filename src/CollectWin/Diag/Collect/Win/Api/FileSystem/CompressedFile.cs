using System;
using System.IO;

namespace Diag.Collect.Win.Api.FileSystem
{
	/// <summary>
	/// Tells compressed files (zip and its relatives, gzip, 7-Zip, RAR, cabinet, bzip2, xz) by the
	/// signature at their start, whatever their extension.
	/// </summary>
	public static class CompressedFile
	{
		private static readonly byte[][] Signatures =
		{
			new byte[] { 0x50, 0x4B, 0x03, 0x04 },             // zip (also docx, jar …)
			new byte[] { 0x50, 0x4B, 0x05, 0x06 },             // empty zip
			new byte[] { 0x1F, 0x8B },                         // gzip
			new byte[] { 0x37, 0x7A, 0xBC, 0xAF, 0x27, 0x1C }, // 7z
			new byte[] { 0x52, 0x61, 0x72, 0x21, 0x1A, 0x07 }, // Rar!
			new byte[] { 0x4D, 0x53, 0x43, 0x46 },             // MSCF (cab)
			new byte[] { 0x42, 0x5A, 0x68 },                   // BZh (bzip2)
			new byte[] { 0xFD, 0x37, 0x7A, 0x58, 0x5A, 0x00 }, // xz
		};

		/// <summary>
		/// True when the file starts with a known archive signature; a file that can't be read
		/// counts as not compressed.
		/// </summary>
		public static bool IsCompressedFile(string file)
		{
			try
			{
				var head = new byte[8];
				int read;
				using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
				{
					read = stream.Read(head, 0, head.Length);
				}

				foreach (var signature in Signatures)
				{
					if (read < signature.Length) continue;

					var isMatch = true;
					for (var i = 0; i < signature.Length && isMatch; i++)
						isMatch = head[i] == signature[i];

					if (isMatch) return true;
				}

				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
