using System;

namespace Diag.Collect.Lib
{
	public static class SdByte
	{
		/// <summary>
		/// True when both arrays hold the same bytes (two nulls are equal).
		/// </summary>
		public static bool DataEquals(byte[] a, byte[] b)
		{
			if (a == null || b == null) return a == b;
			return a.AsSpan().SequenceEqual(b);
		}
	}
}
