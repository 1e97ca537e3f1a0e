/*
 * Folds pending archive records and completed-command records into the file-system and command
 * rows of a Realm database. OnAdd, the RealmWriter override, lazily yields every object to write.
 * For each SdArchive not yet marked IsDbUpdated, it marks the matching FsFile as archived, or
 * builds the FsFile along with any missing FsDir ancestors, then marks the archive row as updated.
 * Afterwards, each unprocessed SdCmdCompleted copies its completion fields onto the SdCmd with the
 * same Id. Database registers a config with the base writer and returns this for chaining.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.FileSystem;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Realms;
using static Diag.SdOs;

namespace Diag.Collect
{
	public class UpdateData : RealmWriter
	{

		/// <summary>
		/// Archives are processed before commands. Both are lazy iterators, so no Realm object is
		/// changed until the caller enumerates them.
		/// </summary>
		protected override IEnumerable<RealmObject> OnAdd(Realm realm, PlatformId platformId)
		{
			foreach (var o in UpdateSdArchive(realm, platformId))
				yield return o;

			foreach (var o in UpateSdCmd(realm))
				yield return o;
		}


		public UpdateData Database(IDbConfig dbConfig)
		{
			Add(dbConfig);
			return this;
		}


		private IEnumerable<RealmObject> UpdateSdArchive(Realm realm, PlatformId platformId)
		{
			var sdArchiveErrors = GetErrors(realm);
			var sdArchives = realm.All<SdArchive>().Filter($"{nameof(SdArchive.IsDbUpdated)} == false");
			foreach (var sdArchive in sdArchives)
			{
				// Only FsFile-typed archives are checked against the error table. A hit sets
				// IsArchiveError; archives of other types keep their existing flag.
				if (sdArchive.DatabaseTypeStr == nameof(FsFile) && sdArchiveErrors.TryGetValue(sdArchive.DatabaseTypeId, out var _))
					sdArchive.IsArchiveError = true;

				if (sdArchive.DatabaseTypeStr == nameof(FsFile))
				{
					var f = realm.Find<FsFile>(sdArchive.DatabaseTypeId);
					if (f != null)
					{
						f.IsArchived = true;
						f.IsArchiveError = sdArchive.IsArchiveError;
						yield return f;
					}
					else
					{
						// With no stored FsFile, the row is rebuilt from the archive's own
						// snapshot of name, path, times and size, and its missing ancestor
						// directories follow.
						yield return new FsFile
						{
							Id = sdArchive.DatabaseTypeId,
							ParentId = sdArchive.DirId,
							Path = sdArchive.Path,
							Name = sdArchive.Name,
							Extension = Path.GetExtension(sdArchive.Name),
							IsPresent = true,
							Created = sdArchive.FsFileCreated,
							Modified = sdArchive.FsFileModified,
							Size = sdArchive.FsFileSize,
							IsArchived = true,
							IsArchiveError = sdArchive.IsArchiveError
						};

						foreach (var fs in GetFsDirs(realm, sdArchive.Path, platformId))
							yield return fs;
					}
				}

				// Every archive row, whatever its type, is marked and yielded, so the IsDbUpdated
				// == false filter skips it on the next pass.
				sdArchive.IsDbUpdated = true;
				yield return sdArchive;
			}

		}


		/// <summary>
		/// Walks upward from path and yields a new FsDir for each directory not yet stored. It
		/// stops at the first directory already in the Realm, or when building an entry throws; the
		/// exception is logged with the path.
		/// </summary>
		private IEnumerable<FsDir> GetFsDirs(Realm realm, string path, PlatformId platformId)
		{
			string parentPath = string.Empty;
			FsDir fd = null;

			try
			{
				parentPath = Path.GetDirectoryName(path);

				var f = realm.Find<FsDir>(path.Sha256OsId(platformId));

				if (f == null)
				{
					var name = Path.GetFileName(path);
					var di = new DirectoryInfo(path);

					fd = new FsDir
					{
						Id = path.Sha256OsId(platformId),
						Name = string.IsNullOrEmpty(name) ? path : name,
						Path = path,
						ParentId = parentPath.Sha256OsId(platformId),
						IsPresent = di.Exists,
						IsRoot = string.IsNullOrEmpty(name)
					};
				}
			}
			catch (Exception e)
			{
				LogFile.Current.Write(e, $"dir: {path}");
			}

			if (fd == null)
				yield break;

			yield return fd;

			foreach(var dir in GetFsDirs(realm, parentPath, platformId))
				yield return dir;
		}


		/// <summary>
		/// SdArchiveError Ids must be unique, because Dictionary.Add throws ArgumentException on a
		/// duplicate key.
		/// </summary>
		private Dictionary<string,bool> GetErrors(Realm realm)
		{
			var dic = new Dictionary<string, bool>();

			foreach (var err in realm.All<SdArchiveError>())
				dic.Add(err.Id, true);

			return dic;
		}


		/// <summary>
		/// Each unprocessed completion is marked IsDbUpdated. When an SdCmd with the same Id
		/// exists, its completion time (taken from the record's Created), seconds, status and
		/// messages are overwritten. The completion record is yielded either way so its flag is
		/// saved.
		/// </summary>
		IEnumerable<RealmObject> UpateSdCmd(Realm realm)
		{
			var cmds = realm.All<SdCmdCompleted>().Filter($"{nameof(SdCmdCompleted.IsDbUpdated)} == false");
			foreach (var sdCmdCompleted in cmds)
			{
				sdCmdCompleted.IsDbUpdated = true;
				var sdCmd = realm.Find<SdCmd>(sdCmdCompleted.Id);

				if (sdCmd == null)
				{
					yield return sdCmdCompleted;
					continue;
				}

				sdCmd.Completed         = sdCmdCompleted.Created;
				sdCmd.Seconds           = sdCmdCompleted.Seconds;
				sdCmd.StatusStr         = sdCmdCompleted.StatusStr;
				sdCmd.CompletedMessage  = sdCmdCompleted.CompletedMessage;
				sdCmd.CompletedStatus   = sdCmdCompleted.CompletedStatus;

				yield return sdCmd;
				yield return sdCmdCompleted;
			}
		}
	}
}
