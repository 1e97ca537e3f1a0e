namespace Diag.Collect.Os.ErrorCode
{
	/// <summary>
	/// Exit and error codes the service checks accept, grouped by operating system.
	/// </summary>
	public static class Codes
	{
		/// <summary>Win32 error codes (winerror.h).</summary>
		public static class Win
		{
			public const int ErrorSuccess = 0;
			public const int ErrorServiceNeverStarted = 1077;
		}
	}
}
