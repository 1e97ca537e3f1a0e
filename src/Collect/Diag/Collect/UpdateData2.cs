/*
 * Does the same archive and command folding as UpdateData, but writes eagerly through
 * RealmWriter2's Add and finishes with a single Commit. InDatabase refreshes the Realm, processes
 * archives and then commands, logs any exception, and commits in finally, so objects added before
 * a failure are still committed. Add gets true for objects read from the Realm and false for newly
 * built ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Diag.Database;
using Diag.Database.Models.FileSystem;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Realms;
using static Diag.SdOs;

namespace Diag.Collect
{
	public class UpdateData2 : RealmWriter2
	{
		public UpdateData2(IDbConfig dbConfig, PlatformId platformId) : base(dbConfig, platformId)
		{

		}

		public void InDatabase()
		{
			try
			{
				// Refresh advances the Realm to its latest version, so the queries below see rows
				// written elsewhere since it was opened.
				Realm.Refresh();
				UpdateSdArchive();
				UpateSdCmd();
			}
			catch(Exception e)
			{
				LogFile.Current.Write(e);
			}
			finally
			{
				Commit();
			}
		}

		private void UpdateSdArchive()
		{
			var sdArchiveErrors = GetErrors();
			var sdArchives = Realm.All<SdArchive>().Filter($"{nameof(SdArchive.IsDbUpdated)} == false");
			foreach (var sdArchive in sdArchives)
			{
				// An FsFile-typed archive whose DatabaseTypeId appears among the SdArchiveError
				// Ids is flagged as an archive error before its file row is updated.
				if (sdArchive.DatabaseTypeStr == nameof(FsFile) && sdArchiveErrors.TryGetValue(sdArchive.DatabaseTypeId, out var _))
					sdArchive.IsArchiveError = true;

				if (sdArchive.DatabaseTypeStr == nameof(FsFile))
				{
					var f = Realm.Find<FsFile>(sdArchive.DatabaseTypeId);
					if (f != null)
					{
						f.IsArchived = true;
						f.IsArchiveError = sdArchive.IsArchiveError;
						Add(f, true);
					}
					else
					{
						var fsFile = new FsFile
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

						Add(fsFile, false);
						// Ancestor directories are added only when the file row had to be created;
						// an existing FsFile is assumed to have its directories already.
						UpdateFsDirs(sdArchive.Path);
					}
				}

				// Marked for every archive type, so the next run's IsDbUpdated == false query
				// excludes it.
				sdArchive.IsDbUpdated = true;
				Add(sdArchive, true);
			}
		}

		/// <summary>
		/// Duplicate SdArchiveError Ids would make Dictionary.Add throw ArgumentException.
		/// </summary>
		Dictionary<string, bool> GetErrors()
		{
			var dic = new Dictionary<string, bool>();

			foreach (var err in Realm.All<SdArchiveError>())
				dic.Add(err.Id, true);

			return dic;
		}

		/// <summary>
		/// Recursively adds an FsDir for path and each missing ancestor. It stops at an empty path,
		/// at the first directory already stored, or on an exception, which is logged. For "C:\"
		/// the name is empty, so Name is the full path and IsRoot is set, and GetDirectoryName
		/// returns null as the next path.
		/// </summary>
		private void UpdateFsDirs(string path)
		{
			if (path.IsNullOrEmpty())
				return;

			try
			{
				var parentPath = Path.GetDirectoryName(path);

				var fsDirInDb  = Realm.Find<FsDir>(path.Sha256OsId(PlatformId));

				if (fsDirInDb == null)
				{			   
					var name = Path.GetFileName(path);
					var di   = new DirectoryInfo(path);

					var fsDir = new FsDir
					{
						Id = path.Sha256OsId(PlatformId),
						Name = string.IsNullOrEmpty(name) ? path : name,
						Path = path,
						ParentId = parentPath.Sha256OsId(PlatformId),
						IsPresent = di.Exists,
						IsRoot = string.IsNullOrEmpty(name)
					};

					Add(fsDir, false);
					UpdateFsDirs(parentPath);
				}
			}
			catch (Exception e)
			{
				LogFile.Current.Write(e, $"dir: {path}");
			}
		}

		/// <summary>
		/// Each unprocessed completion is marked IsDbUpdated and saved even when no SdCmd matches.
		/// Otherwise its time, seconds, status and messages are copied onto the SdCmd with the same
		/// Id.
		/// </summary>
		private void UpateSdCmd()
		{
			var cmds = Realm.All<SdCmdCompleted>().Filter($"{nameof(SdCmdCompleted.IsDbUpdated)} == false");
			foreach (var sdCmdCompleted in cmds)
			{
				sdCmdCompleted.IsDbUpdated = true;
				var sdCmd = Realm.Find<SdCmd>(sdCmdCompleted.Id);

				if (sdCmd == null)
				{
					Add(sdCmdCompleted, true);
					continue;
				}

				sdCmd.Completed = sdCmdCompleted.Created;
				sdCmd.Seconds = sdCmdCompleted.Seconds;
				sdCmd.StatusStr = sdCmdCompleted.StatusStr;
				sdCmd.CompletedMessage = sdCmdCompleted.CompletedMessage;
				sdCmd.CompletedStatus = sdCmdCompleted.CompletedStatus;

				Add(sdCmd, true);
				Add(sdCmdCompleted, true);
			}

		}
	}
}
