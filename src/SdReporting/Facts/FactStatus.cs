namespace Diag.Facts {
	/// <summary>
	/// A status that is returned from various methods.
	/// </summary>
	public class FactStatus {
		/// <summary>
		/// The status.
		/// </summary>
		public Status Status { get; set; }

		/// <summary>
		/// The message.
		/// </summary>
		public string Message { get; set; }

		/// <summary>
		/// A status object to return.
		/// </summary>
		/// <param name="status">The status</param>
		/// <param name="message">The message</param>
		public FactStatus(Status status, string message) {
			// Message may be null, since every factory method defaults it to null.
			Status = status;
			Message = message;
		}

		/// <summary>
		/// Handy function to create a <see cref="FactStatus"/>.
		/// </summary>
		/// <param name="message">The message</param>
		/// <returns>The status object</returns>
		public static FactStatus Canceled(string message = null) {
			// Every factory below only pairs its Status value with the optional message; none adds
			// logic or validation.
			return new FactStatus(Status.Canceled, message);
		}

		/// <summary>
		/// Handy function to create a <see cref="FactStatus"/>.
		/// </summary>
		/// <param name="message">The message</param>
		/// <returns>The status object</returns>
		public static FactStatus Ok(string message = null) {
			return new FactStatus(Status.Ok, message);
		}

		/// <summary>
		/// Handy function to create a <see cref="FactStatus"/>.
		/// </summary>
		/// <param name="message">The message</param>
		/// <returns>The status object</returns>
		public static FactStatus Error(string message = null) {
			return new FactStatus(Status.Error, message);
		}

		/// <summary>
		/// Handy function to create a <see cref="FactStatus"/>.
		/// </summary>
		/// <param name="message">The message</param>
		/// <returns>The status object</returns>
		public static FactStatus ErrorNotEnoughInfo(string message = null) {
			return new FactStatus(Status.ErrorNotEnoughInfo, message);
		}

		/// <summary>
		/// Handy function to create a <see cref="FactStatus"/>.
		/// </summary>
		/// <param name="message">The message</param>
		/// <returns>The status object</returns>
		public static FactStatus ErrorExceptionNotReported(string message = null) {
			// Used by FactCreator.Execute when OnExecute throws; the exception is logged there and
			// its message is carried here.
			return new FactStatus(Status.ErrorExceptionNotReported, message);
		}

		/// <summary>
		/// Handy function to create a <see cref="FactStatus"/>.
		/// </summary>
		/// <param name="message">The message</param>
		/// <returns>The status object</returns>
		public static FactStatus ErrorExceptionReported(string message = null) {
			// Same shape as ErrorExceptionNotReported; the two differ only in the Status value
			// they carry.
			return new FactStatus(Status.ErrorExceptionReported, message);
		}

		/// <summary>
		/// Handy function to create a <see cref="FactStatus"/>.
		/// </summary>
		/// <param name="message">The message</param>
		/// <returns>The status object</returns>
		public static FactStatus Skipped(string message = null) {
			return new FactStatus(Status.Skipped, message);
		}
	}
}
