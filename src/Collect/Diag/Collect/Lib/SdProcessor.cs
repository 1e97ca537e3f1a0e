using System;

namespace Diag.Collect.Lib
{
	/// <summary>
	/// Processor counts that size the collection threads.
	/// </summary>
	public static class SdProcessor
	{
		/// <summary>
		/// Logical processors of this machine.
		/// </summary>
		public static int Count => Environment.ProcessorCount;

		/// <summary>
		/// Most concurrent collection threads allowed: one per logical processor.
		/// </summary>
		public static int Max => Count;
	}
}
