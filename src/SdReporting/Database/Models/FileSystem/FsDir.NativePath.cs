using PropertyChanged;
using System;
using System.Collections.Generic;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using Realms;
using static Diag.SdOs;

namespace Diag.Database.Models.FileSystem
{
	[Preserve(AllMembers = true)]
	public sealed partial class FsDir : RealmObject
	{
		/// <summary>
		/// Used to detect paths that are already redirected, so they are never converted twice.
		/// </summary>
		private const string SysWow64Lower          =   "syswow64";
		private const string SysWow64               =   "SysWOW64";
		private static string _startsWithWindirSystem32;
		private static string _startsWithWindirLastgoodSystem32;
		private static List<string> _startWith;
		private static List<string> _dontConvertStartsWith;

		/// <summary>
		/// Folders under system32 that keep their native path; Init turns them into full lowercase
		/// prefixes under the windir.
		/// </summary>
		private static List<string> _dontConvertPathEndings =
			new List<string>
			{
				@"system32\catroot",
				@"system32\catroot2",
				@"system32\driverstore",
				@"system32\drivers\etc",
				@"system32\logfiles",
				@"system32\spool",
			};
		private static string       _winDir;

		[PrimaryKey, DoNotNotify, Preserve]
		public string                 Id { get; set; }

		[DoNotNotify, Preserve]
		public string Name { get; set; }

		[DoNotNotify, Preserve, Indexed]
		public string Path { get; set; }

		[DoNotNotify, Preserve, Indexed]
		public string ParentId { get; set; }

		[DoNotNotify, Preserve, Indexed]
		public DateTimeOffset Created { get; set; }

		[DoNotNotify, Preserve, Indexed]
		public DateTimeOffset Modified { get; set; }

		[DoNotNotify, Preserve, Indexed]
		public bool IsPresent { get; set; }

		[DoNotNotify, Preserve]
		public bool IsRoot { get; set; }

		// Windows section

		[DoNotNotify, Preserve]
		public FsAttributes Attributes { get; set; }

		[Preserve]
		public FsDir()
		{
		}

		/// <summary>
		/// Convert file path to native windows bits
		/// This is done in case the file path should be reported as native
		/// and the file path starts with System32
		/// only for 64 bit systems for 32 bit systems return the same path
		/// </summary>
		public static string NativePath(
			PlatformId          platformId,
			OsRedirection       osRedirection,
			string path)
		{
			// Null and empty paths both come back as an empty string, never as null.
			if (path.IsNullOrEmpty())
				return string.Empty;

			if (platformId.HasFlag(PlatformId.Win) == false)
				return path;

			// don't report native when REPRESENTING file system 32 bit on 32 bit platform
			if (    platformId.HasFlag(PlatformId.Win32) ||
			       (platformId.HasFlag(PlatformId.Win64) &&
			        osRedirection.HasFlag(OsRedirection.Native)))
			{
				return path;
			}

			// convert the path for 64 bit system to 32 bit
			// by replacing system32 to system32\sysWOW64
			string pathLower = path.ToLowerInvariant();

			// must start with system32 or lastgood/system32
			if (pathLower.StartsWith(_winDir) == false)
				return path;

			if (StartsWith(pathLower, _startWith) == false)
				return path;

			// Skips paths already inside the redirected folder, which would otherwise get a second
			// SysWOW64 segment.
			if (pathLower.Contains(SysWow64Lower))
				return path;

			// The exclusions are checked after the system32 match, so only the listed subfolders
			// keep their path.
			if (StartsWith(pathLower, _dontConvertStartsWith))
				return path;

			// find out bisect point
			int bisectAtIdx = pathLower.StartsWith(_startsWithWindirSystem32)
				? _startsWithWindirSystem32.Length
				: _startsWithWindirLastgoodSystem32.Length;

			string secondHalf;
			// The split is made on the caller's path, so its original casing is kept.
			string first    = path.BisectAtIndex(bisectAtIdx,0, out secondHalf);
			string newPath  = first + SysWow64 + "\\"+ secondHalf;

			return newPath;
		}

		/// <summary>
		/// Reads the windir from the database and builds every lookup prefix; a missing
		/// Machine.windir record throws.
		/// </summary>
		public static void Init(IDbFile dbFile)
		{
			// every windows machine has this variable
			using (IDbReader reader = dbFile.GetDbReader())
			{
				SdVar v = reader.Find<SdVar>(SdVar.CreateId(ProductName.ProductShortName.MsftOs, "Machine.windir"));
				if (v == null)
				{
					throw new ArgumentException("Unable to find OsVar with id: Machine.windir");
				}
				_winDir = v.Value.ToLowerInvariant();
			}

			_startWith = new List<string>();
			_startsWithWindirSystem32 = System.IO.Path.Combine(_winDir, "System32").ToLowerInvariant();
			_startWith.Add(_startsWithWindirSystem32);

			_startsWithWindirLastgoodSystem32 = System.IO.Path.Combine(_winDir, @"lastgood\system32").ToLowerInvariant();
			_startWith.Add(_startsWithWindirLastgoodSystem32);

			_dontConvertStartsWith = new List<string>();
			foreach (string pathEnding in _dontConvertPathEndings)
			{
				_dontConvertStartsWith.Add(System.IO.Path.Combine(_winDir, pathEnding).ToLowerInvariant());
			}
		}

		/// <summary>
		/// True as soon as any prefix matches; an empty list gives false.
		/// </summary>
		private static bool StartsWith(string lowerCasePath, List<string> startWith)
		{
			foreach (string sw in startWith)
			{
				if (lowerCasePath.StartsWith(sw))
					return true;
			}
			return false;
		}
	}
}
