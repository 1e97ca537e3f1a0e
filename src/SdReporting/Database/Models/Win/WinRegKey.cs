/*
 * Stores Windows registry keys and values as Realm objects, and turns raw registry paths into the
 * lowercase, slash-trimmed form used for lookups. On Win64, paths not read natively get
 * wow6432node inserted after a hive's software branch. Values are found by an id that Sha256OsId
 * derives from key path and name. Get returns a detached copy, and WinRegValueCache holds the same
 * fields until Create builds a WinRegValue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Diag.Lib;
using JetBrains.Annotations;
using Realms;

namespace Diag.Database.Models.Win
{
	public sealed class WinRegKey : RealmObject
	{
		/// <summary>
		/// Lowercase to match the lowercased paths, and checked in GetDbPath so an already
		/// redirected path is never redirected twice.
		/// </summary>
		private        const  string Wow6432Node = "wow6432node";
		[PrimaryKey, PropertyChanged.DoNotNotify]
		public string Id { get; set; } = null!;

		[Indexed, PropertyChanged.DoNotNotify]
		public string? Path { get; set; }

		[PropertyChanged.DoNotNotify]
		public string? Name { get; set; }

		[PropertyChanged.DoNotNotify]
		public string? OsRedirection { get; set; }

		[Indexed, PropertyChanged.DoNotNotify]
		public string? ParentId { get; set; }

		[PropertyChanged.DoNotNotify]
		public DateTimeOffset LastModified { get; set; }
		[PropertyChanged.DoNotNotify]
		public bool IsPresent { get; set; }

		[PropertyChanged.DoNotNotify]
		public bool IsAllSubkeysCollected { get; set; }

		[PropertyChanged.DoNotNotify]
		public bool IsAllValuesCollected { get; set; }

		[PropertyChanged.DoNotNotify] 
		public int ErrorI { get; set; }

		[PropertyChanged.DoNotNotify]
		public string? Error { get; set; }

		/// <summary>
		/// For hkey_current_user\software\a\b the parent is hkey_current_user\software\a; a path
		/// without a backslash has an empty parent, which GetDbPath returns as empty.
		/// </summary>
		public static string? GetParentDbPath(SdOs.PlatformId platformId, OsRedirection osRedirection, string path)
		{
			string? parentPath = GetParentPath(path);
			return GetDbPath(platformId,osRedirection,parentPath);
		}

		public static string? GetDbPath(SdOs.PlatformId platformId, OsRedirection osRedirection, string path)
		{
			if (path.IsNullOrEmpty()) return string.Empty;
			string dbPath = path.RemoveEndingSlash().ToLowerInvariant();
			// A path stays as it is on Win32, on Win64 when the native view is wanted, or when
			// wow6432node is already there; every other path goes through redirection.
			if (platformId.HasFlag(SdOs.PlatformId.Win32) ||
			    (platformId.HasFlag(SdOs.PlatformId.Win64) && osRedirection.HasFlag(Diag.Database.Models.Win.OsRedirection.Native)) ||
			    dbPath.Contains(Wow6432Node))
				return dbPath;
			return CreateRedirectedPath(dbPath);
		}

		private static string CreateRedirectedPath(string path)
		{
			foreach (string redirectedPath in RedirectedPaths)
			{
				// For hkey_local_machine\software\foo the matched prefix is 28 characters long, so
				// wow6432node goes in right after software\. A bare hkey_local_machine\software
				// has lost its trailing slash, matches no prefix and comes back unchanged.
				if (path.StartsWith(redirectedPath))
					return path.BisectAtIndex(redirectedPath.Length, 0, out string s) + Wow6432Node + @"\" + s;
			}
			return path;
		}

		private static string? GetParentPath(string path)
		{
			// The index comes from the trimmed text but is applied to the original, which works
			// because trimming only removes characters at the end: a\b\c\ gives index 3 and parent
			// a\b.
			int i = path.RemoveEndingSlash().LastIndexOf(@"\", StringComparison.Ordinal);
			if (i != -1) return path.Substring(0, i);
			return string.Empty;
		} 

		private static List<string> RedirectedPaths = new List<string>()
		{
			@"hkey_local_machine\software\",
			@"hkey_current_user\software\"
		};

		[UsedImplicitly]
		public WinRegKey()
		{}
	}

	public sealed class WinRegValueCache : IRealmObjectCache
	{
		public string Id { get; set; }
		public string KeyId { get; set; }
		public string Name { get; set; }
		public string Type { get; set; }
		public string? Value { get; set; }
		public string? Expanded { get; set; }
		public bool IsPresent { get; set; }
		public string Error { get; set; }

		public int ErrorI
		{
			get;
			set;
		}

		
		public RealmObject Create()
		{
			return new WinRegValue()
			{
				Id = Id,
				IsPresent = IsPresent,
				KeyId = KeyId,
				Name = Name,
				Type = Type,
				Value = Value,
				Expanded = Expanded,
				Error = Error,
				ErrorI = ErrorI
			};
		}
	}
	public sealed class WinRegValue : RealmObject
	{
		[PrimaryKey, PropertyChanged.DoNotNotify]
		public string Id          { get; set; } = null!;

		[Indexed, PropertyChanged.DoNotNotify]
		public string KeyId       { get; set; }

		[PropertyChanged.DoNotNotify]
		public string Name        { get; set; }

		[PropertyChanged.DoNotNotify]
		public string Type        { get; set; }

		[PropertyChanged.DoNotNotify]
		public string? Value       { get; set; }

		[PropertyChanged.DoNotNotify]
		public string? Expanded    { get; set; }

		[PropertyChanged.DoNotNotify]
		public bool IsPresent    { get; set; }

		[PropertyChanged.DoNotNotify]
		public string Error       { get; set; } = null!;

		[PropertyChanged.DoNotNotify] 
		public int ErrorI { get; set; }

		/// <summary>
		/// The new instance isn't managed by any realm, so callers can keep or change it without
		/// touching the stored object.
		/// </summary>
		public WinRegValue Clone()
		{
			return new WinRegValue()
			{
				Id = Id,
				IsPresent = IsPresent,
				KeyId = KeyId,
				Name = Name,
				Type = Type,
				Value = Value,
				Expanded = Expanded,
				Error = Error,
				ErrorI = ErrorI
			};
		}

		public static WinRegValue? Get(IDbReader dbReader, bool isId, string? id)
		{
			// When isId is false, the raw id is hashed with the reader's own platform. When it is
			// true, id must already be the stored key. A key with no match gives null.
			string k = isId ? id : id.Sha256OsId(dbReader.PlatformId);
			return dbReader.Find<WinRegValue>(k)?.Clone();
		}

		public static WinRegValue? Get(IDbReader dbReader, string key, string? name)
		{
			// Key path and value name are joined by a backslash and hashed with the Win platform,
			// then looked up as a ready-made key.
			string k = (key + @"\" + name).Sha256OsId(SdOs.PlatformId.Win);
			return WinRegValue.Get(dbReader, true, k);
		}

		[UsedImplicitly]
		public WinRegValue()
		{}
	}
}
