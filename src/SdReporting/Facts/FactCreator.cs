using Diag.Database.Models.DalreLin;
using System;

namespace Diag.Facts {
	/// <summary>
	/// Return a common creator class.
	/// </summary>
	public abstract class FactCreator {
		/// <summary>
		/// This is a constant that is placed into an SdFact.Fact member to indicate that the data has not been collected.
		/// </summary>
		public const string NotExecuted = "Not Executed";

		/// <summary>
		/// The derived class from <see cref="FactCreator.Execute(ISdFile)"/> will call this after packaging the <see cref="SdFact"/> object.
		/// </summary>
		/// <param name="sdFile">The file with all data</param>
		/// <param name="sdFact">The resulting <see cref="SdFact"/> object gets build and filled in here.</param>
		protected abstract FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact);

		/// <summary>
		/// This is the Fact member for when no data was available.
		/// </summary>
		protected virtual string NoDataTitle { get; }

		/// <summary>
		/// Used in message when a fact is not found
		/// </summary>
		public virtual ProductName.ProductShortName ProductShortName { get; set; }

		/// <summary>
		/// The results of calling GetProductTitle for <see cref="ProductShortName"/>.
		/// </summary>
		public string ProductTitle { get; set; }

		/// <summary>
		/// If an exceptin was thrown, this contains that exception. If no exception, this will be null.
		/// </summary>
		public Exception Exception { get; private set; }

		/// <summary>
		/// Combined with ProductShortName by CreateSdFact to form the fact Id, e.g.
		/// "MsftOs.SystemDate".
		/// </summary>
		public virtual string Id { get; }

		/// <summary>
		/// Do all the fact work.
		/// </summary>
		/// <returns>The newly created object</returns>
		public FactResult Execute(ISdFile sdFile) {
			FactStatus factStatus = null;
			SdFactCache sdFact = null;

			try {
				// Runs inside the try so a failing title lookup is logged and returned as a status
				// rather than thrown to the caller.
				ProductTitle = sdFile.DbFile.DbData.ProductName.GetProductTitle(ProductShortName);
				// If this or the title lookup throws, sdFact stays null and the result carries no
				// fact, only the error status.
				sdFact = CreateSdFact();
				factStatus = OnExecute(sdFile, sdFact);
			}
			catch (Exception ex) {
				LogFile.Current.Write(ex);
				Exception = ex;
				// The message alone goes into the status; the full exception is kept on Exception
				// and passed into the result.
				factStatus = FactStatus.ErrorExceptionNotReported(ex.Message);
			}

			return new FactResult(factStatus,sdFact,Exception);
		}
		/// <summary>
		/// Derived classes may change ProductShortName on the returned fact afterwards; the Id
		/// keeps the value read here.
		/// </summary>
		protected SdFactCache CreateSdFact() {
			return new SdFactCache(ProductShortName) {
				Id = $"{ProductShortName}.{Id}",
			};
		}
		/// <summary>
		/// Both overloads set the same status and NoDataTitle, so a derived NoDataTitle that reads
		/// ProductTitle needs it set first.
		/// </summary>
		protected void SetNoData(SdFact sdFact) {
			sdFact.Status = SdFact.Enums.Status.ErrorNoData;
			sdFact.Fact = NoDataTitle;
		}
		protected void SetNoData(SdFactCache sdFact) {
			sdFact.Status = SdFact.Enums.Status.ErrorNoData;
			sdFact.Fact = NoDataTitle;
		}
	}
}
