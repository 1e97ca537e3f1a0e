using System;
using System.IO;

namespace Diag.Collect.Lib
{
	public static class BinaryFile
	{
		/// <summary>
		/// Reads up to count leading bytes of file (fewer when the file is shorter). False when the
		/// file cannot be opened or read.
		/// </summary>
		public static bool TryRead(string file, int count, out byte[] bytes)
		{
			try
			{
				using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					var buffer = new byte[count];
					int read = 0;
					while (read < count)
					{
						int n = stream.Read(buffer, read, count - read);
						if (n == 0) break;
						read += n;
					}
					if (read < count) Array.Resize(ref buffer, read);
					bytes = buffer;
					return true;
				}
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				bytes = null;
				return false;
			}
		}
	}
}
