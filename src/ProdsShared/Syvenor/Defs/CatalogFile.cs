/*
 * Reads a catalog.dat file into named sections of file names and answers which sections list a
 * given name. CatalogSectionUsed separately picks the section names that apply to a source type on
 * the current platform. ContentMapDef is a MapDef with a CurDefs flag, an optional usage dat name
 * and an optional title. Call Parse before IsInCat or GetSectionsIn, because those only search the
 * sections that Parse has filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using static Diag.SdOs;
using Diag.Database.Models.Syvenor;

namespace Diag.Collect.Products.Shared.Syvenor.Defs
{
	internal class CatalogFile
	{
		public List<CatalogSection> Sections { get; } = new List<CatalogSection>();


		public string File { get; set; }

		public bool FileExists { get; set; }

		private List<string> _ExcludedCatalogDatFileNames = new List<string>
		{
			"ecbootil.vxd", "naveng.vxd", "naveng.exp", "naveng16.dll", "navex15.vxd", "navex15.exp", "navex16a.dll", "iron.sig", "iron.grd"
		};

		/// <summary>
		/// If catalog.dat is missing, Parse only sets FileExists to false and leaves Sections as it
		/// was. Each call appends to Sections without clearing it first. Lines that come before the
		/// first bracketed header are dropped, because curSection is still null when they are read.
		/// </summary>
		internal void Parse(string dir, bool isWindows)
		{
			File = Path.Combine(dir, "catalog.dat");
			FileExists = System.IO.File.Exists(File);
			if (!FileExists)
			{
				return;
			}
			CatalogSection curSection = null;
			foreach (string line in System.IO.File.ReadAllText(File).SplitOnNewLine(System.StringSplitOptions.RemoveEmptyEntries))
			{
				string text = line.Trim();
				// "[Cleanup Files]" and "[verInfo]" close the current section without opening a
				// new one, so the names after them are dropped until the next header. For example,
				// the lines "[Files]", "a.dll", "[verInfo]", "x" leave one section, [Files],
				// holding a.dll, and x is lost.
				if (text == "[Cleanup Files]" || text == "[verInfo]")
				{
					curSection = null;
				}
				if (!(text == "") && !text.IsNullOrEmpty() && !(text == "[Cleanup Files]") && !(text == "[verInfo]"))
				{
					if (text.StartsWith("["))
					{
						curSection = new CatalogSection(text);
						Sections.Add(curSection);
						continue;
					}
					// On Windows the names are stored lowercased, so IsInCat and GetSectionsIn
					// find them only when they are given lowercased names.
					string fileName = (isWindows ? text.ToLowerInvariant() : text);
					curSection?.Files.Add(fileName);
				}
			}
		}

		/// <summary>
		/// The match is exact and case-sensitive through List.Contains, and the search stops at the
		/// first section that lists the name.
		/// </summary>
		internal bool IsInCat(string filename)
		{
			foreach (CatalogSection section in Sections)
			{
				if (section.Files.Contains(filename))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the header text with its brackets, in file order. A header that appeared twice
		/// in the file shows up twice here.
		/// </summary>
		internal List<string> GetSectionsIn(string filename)
		{
			List<string> ret = new List<string>();
			foreach (CatalogSection section in Sections)
			{
				if (section.Files.Contains(filename))
				{
					ret.Add(section.Name);
				}
			}
			return ret;
		}

		/// <summary>
		/// Creates the key's list on first use and skips a value the list already holds, so each
		/// list stays free of duplicates.
		/// </summary>
		private void AddToDictionary(Dictionary<string, List<string>> mapFileToCatalogs, string key, string value)
		{
			if (!mapFileToCatalogs.TryGetValue(key, out var currentValue))
			{
				currentValue = new List<string>
				{
					value
				};
				mapFileToCatalogs.Add(key, currentValue);
			}
			else if (!currentValue.Contains(value))
			{
				currentValue.Add(value);
			}
		}
	}

	internal class CatalogSection
	{
		public string Name { get; set; }

		public List<string> Files { get; } = new List<string>();


		public CatalogSection(string name)
		{
			Name = name;
		}
	}

	/// <summary>
	/// The three lists are built once in the constructor. GetDefSection returns these lists
	/// themselves, so any change a caller makes to a returned list alters every later result.
	/// </summary>
	internal class CatalogSectionUsed
	{
		private List<string> DefSections = new List<string>();

		private List<string> BinHubSections = new List<string>();

		private List<string> TextHubSections = new List<string>();

		public CatalogSectionUsed(PlatformId platformId)
		{
			DefSections.Add("[Files]");
			BinHubSections.Add("[Binary Hub Files - Common]");
			TextHubSections.Add("[Text Hub Files]");
			SetCatalogSections(platformId);
		}

		/// <summary>
		/// Convert yields only CurDefs or LastDefs, so this overload always falls to the default
		/// branch and returns DefSections.
		/// </summary>
		internal List<string> GetDefSection(string sourceTypeStr)
		{
			SyvenorDef.Enums.SourceType type = Convert(sourceTypeStr);
			return GetDefSection(type);
		}

		internal List<string> GetDefSection(SyvenorDef.Enums.SourceType type)
		{
			switch (type)
			{
			case SyvenorDef.Enums.SourceType.BinHub:
				return BinHubSections;
			case SyvenorDef.Enums.SourceType.TextHub:
				return TextHubSections;
			default:
				return DefSections;
			}
		}

		/// <summary>
		/// On Win64, DefSections holds [Files] and the Win EMT64AP hub, and BinHubSections holds
		/// Common and Win EMT64AP. Otherwise BinHubSections holds Common and Intel, and DefSections
		/// holds [Files], Intel and [W32]. TextHubSections holds only [Text Hub Files] on every
		/// platform.
		/// </summary>
		private void SetCatalogSections(PlatformId platformId)
		{
			if (platformId.IsWin64())
			{
				string BinHubWin64Name = "[Binary Hub Files - Win EMT64AP]";
				DefSections.Add(BinHubWin64Name);
				BinHubSections.Add(BinHubWin64Name);
				return;
			}
			string BinHubIntelName = "[Binary Hub Files - Intel]";
			BinHubSections.Add(BinHubIntelName);
			DefSections.Add(BinHubIntelName);
			DefSections.Add("[W32]");
		}

		/// <summary>
		/// Any string other than "CurDefs" maps to LastDefs, including null.
		/// </summary>
		private SyvenorDef.Enums.SourceType Convert(string sourceTypeStr)
		{
			if (sourceTypeStr == "CurDefs")
			{
				return SyvenorDef.Enums.SourceType.CurDefs;
			}
			return SyvenorDef.Enums.SourceType.LastDefs;
		}
	}

	public class ContentMapDef : MapDef
	{
		public bool IsCurDefs { get; set; }

		public ContentMapDef(string defDirName)
			: base(defDirName)
		{
		}

		public ContentMapDef(string defDirName, string usageDatName)
			: base(defDirName)
		{
			UsageDatName = usageDatName;
		}

		/// <summary>
		/// Chains to the two-argument constructor, so UsageDatName is set before Title.
		/// </summary>
		public ContentMapDef(string defDirName, string usageDatName, string title)
			: this(defDirName, usageDatName)
		{
			base.Title = title;
		}
	}
}
