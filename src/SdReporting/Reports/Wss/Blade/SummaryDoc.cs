/*
 * Defines a Cloud SWG summary document whose execution only reports success; it adds no items and
 * sets no info tab, and its catch blocks log exceptions and convert them as the other summary
 * documents do.
 */
using System;
using Diag.Document;
using Diag.Lib;
using Diag.Script;

namespace Diag.Reports.Wss.Blade
{
	public class SummaryDoc : InfoDoc
	{
		public override string NameSpace
		{
			get
			{
				return new ObjectName().Namespace;
			}
		}

		public override string InitialTitle
		{
			get
			{
				return "Creating Cloud SWG Summary";
			}
		}

		protected override CmdResult OnExecute(ISdFile sdFile)
		{
			try
			{
				return CmdResult.Ok(null);
			}
			catch (OperationCanceledException)
			{
				return CmdResult.Canceled(null);
			}
			catch (Exception ex)
			{
				LogFile.Current.Write(ex, null, false);
				return CmdResult.ErrorExceptionNotReported(ex.Message, false);
			}
		}
	}
}
