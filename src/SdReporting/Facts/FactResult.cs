using Diag.Database.Models.DalreLin;
using System;

namespace Diag.Facts {
	/// <summary>
	/// Created by <see cref="FactCreator"/>. Returns the results of a fact creation.
	/// </summary>
	public class FactResult {
		/// <summary>
		/// This might be null.
		/// </summary>
		public SdFact SdFact { get; set; }

		/// <summary>
		/// This might be null.
		/// </summary>
		public SdFactCache SdFactCache { get; set; }

		/// <summary>
		/// Any exception that might have been thrown will be here.
		/// </summary>
		public Exception Exception { get; private set; }

		/// <summary>
		/// If null, then there is something wrong. You must test for this and act accordingly.
		/// </summary>
		public FactStatus Status { get; set; }

		/// <summary>
		/// Fact result.
		/// </summary>
		/// <param name="status">The status to set</param>
		/// <param name="sdFact">The sdFact that was created</param>
		/// <param name="exception">Any exception that was encountered.</param>
		public FactResult(FactStatus status, SdFact sdFact, Exception exception) {
			// Only SdFact is set here; SdFactCache stays null, so callers check whichever one the
			// constructor filled.
			Status = status;
			SdFact = sdFact;
			Exception = exception;
		}

		/// <summary>
		/// Fact result.
		/// </summary>
		/// <param name="status">The status to set</param>
		/// <param name="sdFactCache">The sdFact that was created</param>
		/// <param name="exception">Any exception that was encountered.</param>
		public FactResult(FactStatus status, SdFactCache sdFactCache, Exception exception) {
			// The overload FactCreator.Execute uses; SdFact stays null on results made here.
			Status = status;
			SdFactCache = sdFactCache;
			Exception = exception;
		}
	}
}
