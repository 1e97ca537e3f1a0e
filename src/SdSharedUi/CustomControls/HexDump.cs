using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Diag.Ui.CustomControls
{
	/// <summary>
	///     Creates a hex dump of the bytes from a stream.
	/// </summary>
	internal class HexDump
	{
		/// <summary>
		/// Reads from the current stream position to the end into memory before formatting.
		/// </summary>
		internal static string Create(FileStream fs)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				fs.CopyTo(ms);
				return CreateHexDump(ms.ToArray());
			}
		}

		// 32 bytes per line of output
		private static string CreateHexDump(byte[] bytes)
		{
			// Sized at 5 characters per input byte; the builder grows if a line needs more.
			StringBuilder results = new StringBuilder(bytes.Length * 5);
			// Guess how wide to make the offset display.
			int width = 4;
			// Offset column width: 4 hex digits up to 64 KiB, 5 up to 1 MiB, 6 beyond that. Higher
			// digits are dropped, so offsets past 0xFFFFFF wrap around in the display.
			if (bytes.Length > 0x10000)
				width = 5;
			if (bytes.Length > 0x100000)
				width = 6;

			for (int offset = 0; offset < bytes.Length; offset += 32)
			{
				// Dump the offset, such as " D3E2:  "
				for (int w = width - 1; w >= 0; --w)
					results.Append(ToHexDigit((offset >> (w * 4)) & 0xf));
				results.Append(":   ");

				// Dump 32 bytes, such as "99 11 11 11 11 ... "
				for (int i = 0; i < 32; ++i)
				{
					// If past the end, fill the space to keep things lined up.
					if (offset + i >= bytes.Length)
					{
						// Extra space after 16?
						if (i == 16)
							results.Append("  ");
						// Each missing byte is padded with 3 spaces, the width of " XX", so the
						// text column stays aligned on a short last line.
						results.Append("   ");
						continue;
					}

					// Extra space after 16?
					if (i == 16)
						results.Append(" -");

					// Each byte is printed as a space followed by two hex digits, for example 0x3A
					// becomes " 3A".
					results.Append(' ');
					results.Append(ToHexDigit(bytes[offset + i] >> 4));
					results.Append(ToHexDigit(bytes[offset + i] & 0xf));
				}

				// Now do the text at the end, such as "    …u"
				results.Append("    ");
				for (int i = 0; i < 32; ++i)
				{
					// Don't go past the end!
					if (offset + i >= bytes.Length)
						continue;
					results.Append(CharFor(bytes[offset + i]));
				}

				// End with newline
				results.Append(Environment.NewLine);
			}

			// Convert to big string
			return results.ToString();
		}

		// Return the hex digit equivalent for the lowest 4
		// bits of 'i'. For 0, return '0'; for 0xb return 'B'; etc.
		private static char ToHexDigit(int i)
		{
			if (i >= 0 && i < 10) return (char)('0' + i);
			// Adding '7' (55) maps 10 to 'A' (65) and 15 to 'F'.
			if (i < 0x10) return (char)('7' + i);
			return '?';
		}

		// Return the ASCII representation of 'b'.
		// For plain ASCII data, return the actual character.
		// For other values, return a '.'
		private static char CharFor(byte b)
		{
			// Only return SIMPLE ASCII characters as-is.
			if (b > 31 && b < 127) return (char)b;
			// Bytes outside printable ASCII (32 to 126) are shown as '.'.
			return '.';
		}
	}
}
