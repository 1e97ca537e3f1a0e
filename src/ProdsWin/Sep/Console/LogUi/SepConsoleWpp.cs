/*
 * Builds the default ETW trace setup for the console: one provider logging circularly to a
 * size-capped file, the archive group it writes to, and a view that shows that group.
 */
using System;
using System.Collections.Generic;
using Diag;
using Diag.Collect;
using Diag.Collect.Products.Win.Sep.Console.Collect;
using Diag.Collect.Scripts;
using Diag.Collect.Win.Lib;
using Diag.Database.Models.DalreLin;

namespace Diag.Collect.Products.Win.Sep.Console.LogUi
{
	/// <summary>
	/// Because the default trace's Type is Log rather than Disabled, a console UI state holding it
	/// reports logging as enabled.
	/// </summary>
	class SepConsoleWpp
	{
		/// <summary>
		/// Used both as the trace's archive group and as the group the view shows, so changing it
		/// renames both together.
		/// </summary>
		public const string SepConsoleTraceSession = @"SepConsole.TraceSession";

		/// <summary>
		/// Default setup: WPP logging without a reboot, information level, capped at 500 MB, for
		/// one provider.
		/// </summary>
		public static EtwTrace CreateDefaultEtwTrace(UserData userData) =>
			new EtwTrace()
			{
				ProductShortName = ProductName.ProductShortName.SepConsole,
				ArchiveSubDir = FamilyName.FamilyShortName.Sep.ToString(),
				Type = EtwTrace.TraceType.Log,
				EtwGuids = new List<EtwGuid>()
					{
						new EtwGuid(true, @"LiveUpdate Cross-Platform", @"cb396935-9102-4f2a-9e32-8f4cd00738cb"),
					},
				Level = EtwTrace.TraceLevelType.Information,
				Logging = EtwTrace.LoggingType.Circular,
				MaxFileSizeMb = 500,
				ArchiveGroups = new List<string>() { SepConsoleTraceSession },
				Views = new List<ViewArchiveFiles>()
				{
					new ViewByGroups()
					{
						// The view lists the same group the trace archives into, shown under the
						// path below.
						ViewType = SdViewType.ArchiveGroups,
						Path = @"Applications\Endpoint Protection\Console\Files\Product Logging\Trace Session",
						Groups = new List<string>() { SepConsoleTraceSession }
					}
				}
			};

	}
}
