/*
 * Builds the default Sea ETW trace settings: a verbose, circular log capped at 500 MB. It is
 * archived under the Sea subdirectory into the Sea.TraceSession group, with one view over that
 * group. The provider list comes from FromFile, which gathers GUIDs from fixed control files, WSS
 * blade control files when WssBlade is installed, SEP blade definition control files when SepBlade
 * is installed, and one hard-coded entry. It then removes duplicates. The control files are read
 * again on every CreateDefaultEtwTrace call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Diag.Collect.Win.Lib;
using Diag.Collect.Scripts;
using Diag.Collect.Products.Win.Lib;
using static Diag.FamilyName;
using Diag.Database.Models.DalreLin;
using static Diag.ProductName;

namespace Diag.Collect.Products.Win.Sea.LogUi
{
    class SeaWpp
    {
		/// <summary>
		/// Used both as the archive group name and as the view's group filter, so the view lists
		/// exactly what this trace archives.
		/// </summary>
		public const string SpeServerTraceSession = "Sea.TraceSession";

		public static Diag.Collect.Win.Lib.EtwTrace CreateDefaultEtwTrace(Diag.UserData userData)
        {
			Diag.Collect.Win.Lib.EtwTrace etwTrace = new Diag.Collect.Win.Lib.EtwTrace
			{
				ProductShortName = Diag.ProductName.ProductShortName.Esa ,
				ArchiveSubDir = Diag.FamilyName.FamilyShortName.Sea.ToString(),
				Type = Diag.Collect.Win.Lib.EtwTrace.TraceType.Log,
				EtwGuids = FromFile(userData),
				Level = Diag.Collect.Win.Lib.EtwTrace.TraceLevelType.Verbose,
				Logging = Diag.Collect.Win.Lib.EtwTrace.LoggingType.Circular,
				MaxFileSizeMb = 500,
				ArchiveGroups = new List<string>
				{
					SeaWpp.SpeServerTraceSession
				},
				Views = new List<Diag.Collect.Scripts.ViewArchiveFiles>
				{
					new Diag.Collect.Scripts.ViewByGroups
					{
						ViewType =  Diag.Database.Models.DalreLin.SdViewType.ArchiveGroups,
						Path = "Applications\\Endpoint Security Agent\\Files\\Product Logging\\Trace Session",
						Groups = new List<string>
						{
							SeaWpp.SpeServerTraceSession
						}
					}
				}
			};
			return etwTrace;
		}

		private static List<Diag.Collect.Win.Lib.EtwGuid> FromFile(Diag.UserData userData)
		{
			List<Diag.Collect.Win.Lib.EtwGuid> etwGuids = new List<Diag.Collect.Win.Lib.EtwGuid>();
			AddFromCtlFiles(userData, etwGuids);

			if (userData.DbProducts.IsInstalled((ProductShortName)Diag.ProductName.ProductShortName.SepBlade))
			{
				AddFromSepDefinitionDirs(userData, etwGuids);
			}

			etwGuids.AddRange(SeaWpp._specificGuids);
			// Deduplicates by GUID text, keeping the first entry of each group in first-appearance
			// order. Three entries sharing a GUID become the one from the earliest source, so a
			// control file entry wins over a matching _specificGuids entry.
			List<EtwGuid> unique = (from grp in etwGuids.GroupBy((EtwGuid p) =>
			{
				Guid guid = p.Guid;
				return guid.ToString();
			})
									select grp.FirstOrDefault()).ToList<EtwGuid>();
			return unique;
		}

		private static void AddFromCtlFiles(Diag.UserData userData, List<Diag.Collect.Win.Lib.EtwGuid> etwGuids)
		{
			List<CtlFile> ctlFiles = new List<CtlFile>();
			ctlFiles.AddRange(SeaWpp._ctlFiles);

			if (userData.DbProducts.IsInstalled(ProductShortName.WssBlade) ||
				userData.DbProducts.IsInstalled(ProductShortName.WssBlade))
			{
				ctlFiles.AddRange(SeaWpp._wssBladeCtlFiles);
			}

			foreach (CtlFile ctlFile in ctlFiles)
			{
				List<EtwGuid> etwGuids2 = ctlFile.GetEtwGuids(userData);
				// A control file that yields null contributes nothing and does not stop the
				// remaining files.
				if (etwGuids2 != null)
				{
					etwGuids.AddRange(etwGuids2);
				}
			}
		}
		private static void AddFromSepDefinitionDirs(Diag.UserData userData, List<Diag.Collect.Win.Lib.EtwGuid> etwGuids)
		{
			try
			{
				// Every .ctl file under this directory is read, searching subdirectories
				// recursively. A file that fails to parse is logged and skipped. A failure to
				// locate or list the directory is logged and adds no GUIDs.
				var searchDir = userData.SdMaps.Find("Esa.Dir.BaseDefinitions");

				string[] ctlFilenames = System.IO.Directory.GetFiles(searchDir, "*.ctl", System.IO.SearchOption.AllDirectories);

				try
				{
					foreach (string ctlFilename in ctlFilenames)
					{
						try
						{
							Diag.LogFile.Current.Write("Adding EtwGuids from: " + ctlFilename);
							List<EtwGuid> guids = CtlFile.GetEtwGuidsFromCtlFile(ctlFilename);
							etwGuids.AddRange(guids);
						}
						catch (Exception exception)
						{
							LogFile.Current.Write(exception);
						}
					}
				}
				catch (Exception exception2)
				{
					LogFile.Current.Write(exception2);
				}
			}
			catch (Exception exception3)
			{
				LogFile.Current.Write(exception3);
			}
		}
			
		private static List<Diag.Collect.Products.Win.Lib.CtlFile> _ctlFiles = new List<Diag.Collect.Products.Win.Lib.CtlFile>
		{
			new CtlFile("Esa.Dir.CCROOTx64", "EAP.ctl")
		};

		private static List<Diag.Collect.Products.Win.Lib.CtlFile> _wssBladeCtlFiles = new List<Diag.Collect.Products.Win.Lib.CtlFile>
		{
			new CtlFile("Esa.Dir.WssBladeDefsDir", "wssa-desktop.ctl"),
			new CtlFile("Esa.Dir.WssBladeDefsDir", "wss-blade.ctl")
		};

		/// <summary>
		/// Appended after all control file entries, so a control file entry with the same GUID
		/// takes precedence over this one.
		/// </summary>
		private static readonly List<Diag.Collect.Win.Lib.EtwGuid> _specificGuids = new List<Diag.Collect.Win.Lib.EtwGuid> {
				new Diag.Collect.Win.Lib.EtwGuid(true, "Sysfer", "E644AD6B-A8A4-4EEC-9C04-802C7546CED8")
			};
	}
}
