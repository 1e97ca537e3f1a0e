using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
using DiagLogFile = Diag.LogFile;

namespace BriroZa.Sandbox
{
	/// <summary>
	/// Owns the AppContainer profile and everything that depends on it: the SID used for the
	/// sandboxed process and for filesystem ACLs, the profile folder, and the instance-scoped temp
	/// directory.
	/// </summary>
	sealed class AppContainerProfile
	{
		internal const string DefaultMoniker = "BriroZa3.sandbox";

		// HRESULT_FROM_WIN32(ERROR_ALREADY_EXISTS)
		const int HrAlreadyExists = unchecked((int)0x800700B7);

		// The loader needs to open these to map the exe and resolve its imports.
		const FileSystemRights LoaderRights =
			FileSystemRights.ListDirectory
			| FileSystemRights.ReadExtendedAttributes
			| FileSystemRights.ExecuteFile
			| FileSystemRights.ReadAttributes
			| FileSystemRights.Synchronize
			;

		const InheritanceFlags LoaderInheritance = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;

		AppContainerProfile(string moniker, SecurityIdentifier sid, string acRootPath)
		{
			Moniker = moniker;
			Sid = sid;
			AcRootPath = acRootPath;
		}

		internal string Moniker { get; }
		internal SecurityIdentifier Sid { get; }
		internal string AcRootPath { get; }

		internal string AcTempPath => Path.Combine(AcRootPath, "Temp");

		/// <summary>
		/// Create-if-absent, or just resolve the moniker if the profile already exists.
		/// </summary>
		internal static AppContainerProfile EnsureCreated(string moniker, string displayName, string description)
		{
			IntPtr pSid;
			int hr = SandboxNative.CreateAppContainerProfile(moniker, displayName, description, null, 0, out pSid);

			// When the profile already exists, the create call returns no SID, so the SID is
			// derived from the moniker instead.
			if (hr == HrAlreadyExists)
			{
				hr = SandboxNative.DeriveAppContainerSidFromAppContainerName(moniker, out pSid);
			}

			// A success code with a null SID is treated as a failure too.
			if (hr < 0 || pSid == IntPtr.Zero)
			{
				throw new InvalidOperationException(string.Format(
					"Could not create or resolve AppContainer profile '{0}' (HRESULT 0x{1:X8}).",
					moniker, hr));
			}

			try
			{
				var sid = new SecurityIdentifier(pSid);
				string root = GetFolderPath(sid);
				var profile = new AppContainerProfile(moniker, sid, root);

				// Make sure the Temp folder is always there.
				Directory.CreateDirectory(profile.AcTempPath);
				return profile;
			}
			finally
			{
				// pSid is freed on every path, including when SecurityIdentifier construction or
				// the folder lookup throws.
				SandboxNative.FreeSid(pSid);
			}
		}

		/// <summary>
		/// The sandboxed client runs from the application's own directory, so that directory has
		/// to be readable and executable by our AppContainer SID. The permission is added only for
		/// a directory under a known install location, or when the developer opt-in is supplied.
		/// </summary>
		internal bool TryEnsureApplicationDirectoryAccessible(string directory, GrantJournal journal,
			bool developerGrantOptIn, out string failureReason)
		{
			failureReason = null;
			try
			{
				// Trimming the trailing backslash keeps the format the same as the trimmed roots
				// used in IsUnderKnownInstallRoot.
				string dir = Path.GetFullPath(directory).TrimEnd('\\');
				var info = new DirectoryInfo(dir);

				// Read+execute must be effective for our SID or for ALL APPLICATION PACKAGES,
				// with deny entries taken into account.
				if (HasRequiredAccess(info, Sid) || HasRequiredAccess(info, AllApplicationPackages))
				{
					return true;
				}

				// The developer opt-in skips both the install-root check and the reparse-point
				// check.
				if (!IsUnderKnownInstallRoot(dir) && !developerGrantOptIn)
				{
					failureReason = string.Format(
						"The sandbox cannot read the application directory '{0}', and that directory is not a recognised install location, so the permission was not added automatically." +
							"{1}{1}To grant it for this layout, either re-launch with {2}, or run:{1}    icacls \"{0}\" /grant *{3}:(OI)(CI)(RX)",
						dir, Environment.NewLine, "sd-sandbox-grant-appdir", Sid.Value);
					DiagLogFile.Current.WriteAlways(failureReason);
					return false;
				}
				if (developerGrantOptIn)
				{
					DiagLogFile.Current.WriteAlways(string.Format(
						"{0} was supplied; granting the container read access to '{1}' even though it is not a recognised install location.",
						"sd-sandbox-grant-appdir", dir));
				}

				DiagLogFile.Current.Write(string.Format(
					"'{0}' carries no AppContainer read ACE; attempting to add one.", dir));

				var security = info.GetAccessControl(AccessControlSections.Access);

				// The journal records the explicit allow mask the SID held before the grant.
				int priorRights = ExplicitAllowMask(security, Sid);

				var dirRule = new FileSystemAccessRule(Sid, LoaderRights,
					LoaderInheritance, PropagationFlags.None, AccessControlType.Allow);
				security.AddAccessRule(dirRule);
				info.SetAccessControl(security);

				// Prove the grant took rather than trusting that the ACL write returned without a
				// throw - a Deny entry would override it.
				if (!HasRequiredAccess(new DirectoryInfo(dir), Sid))
				{
					failureReason = string.Format(
						"The sandbox still cannot read the application directory '{0}' after the permission was added - a Deny entry or a filter driver is overriding it.", dir);
					DiagLogFile.Current.WriteAlways(failureReason);
					return false;
				}

				// The journal is written only after the re-check passes, so a grant that did not
				// take effect leaves no journal record.
				journal.Append(dir, true, Sid, dirRule, priorRights, "appdir");
				DiagLogFile.Current.WriteAlways("Granted the sandbox container read+execute on '" + dir + "'.");
				return true;
			}
			catch (Exception ex)
			{
				failureReason = string.Format(
					"The sandbox cannot read the application directory '{0}', and the permission could not be added ({1}).",
					directory, ex.Message);
				DiagLogFile.Current.WriteAlways(failureReason);
				return false;
			}
		}

		// Only directories under a known install root, reached without a reparse point, are
		// granted automatically.
		static bool IsUnderKnownInstallRoot(string fullPath)
		{
			foreach (var root in KnownInstallRoots())
			{
				// GetFolderPath returns an empty string when a special folder does not exist, for
				// example ProgramFilesX86 on a 32-bit system. Such roots are skipped.
				if (string.IsNullOrEmpty(root))
				{
					continue;
				}
				string fullRoot;
				try
				{
					fullRoot = Path.GetFullPath(root).TrimEnd('\\');
				}
				catch (Exception)
				{
					// A malformed InstallDir value is ignored rather than aborting the check of
					// the remaining roots.
					continue;
				}
				if (fullRoot.Length == 0)
				{
					continue;
				}
				// The appended backslash stops a sibling such as "Program FilesX" from matching
				// the root "Program Files".
				if ((fullPath.Equals(fullRoot, StringComparison.OrdinalIgnoreCase)
						|| fullPath.StartsWith(fullRoot + "\\", StringComparison.OrdinalIgnoreCase)) &&
					!HasReparsePointOnPath(fullPath, fullRoot))
				{
					return true;
				}
			}
			return false;
		}

		static IEnumerable<string> KnownInstallRoots()
		{
			// The InstallDir value may have been written to either registry view, so check both.
			foreach (var view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
			{
				string install = null;
				try
				{
					using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
					using (var key = baseKey.OpenSubKey("SOFTWARE\\Alvovio\\BriroZa3"))
					{
						if (key != null)
						{
							install = key.GetValue("InstallDir") as string;
						}
					}
				}
				catch (Exception)
				{
					install = null;
				}
				if (!string.IsNullOrEmpty(install))
				{
					yield return install;
				}
			}

			yield return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
			yield return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
		}

		// A junction or symbolic link anywhere between the path and the root disqualifies the path.
		static bool HasReparsePointOnPath(string fullPath, string stopAt)
		{
			try
			{
				for (var node = new DirectoryInfo(fullPath); node != null; node = node.Parent)
				{
					// The reparse test runs before the stop test, so a root that is itself a
					// junction also disqualifies the path.
					if ((node.Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
					{
						return true;
					}
					// stopAt arrives already trimmed, so the node name is trimmed too for the
					// comparison to line up.
					if (node.FullName.TrimEnd('\\').Equals(stopAt, StringComparison.OrdinalIgnoreCase))
					{
						return false;
					}
				}
				return false;
			}
			catch (Exception)
			{
				// If attributes cannot be read, the path is treated as having a reparse point, so
				// nothing is granted automatically.
				return true;
			}
		}

		// The un-inherited, explicit ALLOW mask for the SID, for the provenance record.
		static int ExplicitAllowMask(FileSystemSecurity security, SecurityIdentifier sid)
		{
			int mask = 0;
			foreach (FileSystemAccessRule rule in security.GetAccessRules(true, false, typeof(SecurityIdentifier)))
			{
				if (!rule.IsInherited && rule.AccessControlType == AccessControlType.Allow && sid.Equals(rule.IdentityReference))
				{
					mask |= (int)rule.FileSystemRights;
				}
			}
			return mask;
		}

		// Explicit and inherited allow ACEs for the SID must cover the loader rights, and no deny
		// ACE for the SID may touch any of them.
		static bool HasRequiredAccess(DirectoryInfo directory, SecurityIdentifier sid)
		{
			// ReadData has the same bit value as ListDirectory, so this mask equals LoaderRights.
			// A grant of LoaderRights therefore satisfies this check on its own.
			const FileSystemRights Required =
				FileSystemRights.ReadData
				| FileSystemRights.ReadExtendedAttributes
				| FileSystemRights.ExecuteFile
				| FileSystemRights.ReadAttributes
				| FileSystemRights.Synchronize;
			var security = directory.GetAccessControl(AccessControlSections.Access);
			var rules = security.GetAccessRules(true, true, typeof(SecurityIdentifier));
			int allow = 0, deny = 0;
			foreach (FileSystemAccessRule rule in rules)
			{
				if (!sid.Equals(rule.IdentityReference))
				{
					continue;
				}
				if (rule.AccessControlType == AccessControlType.Allow)
				{
					allow |= (int)rule.FileSystemRights;
				}
				else
				{
					deny |= (int)rule.FileSystemRights;
				}
			}
			// Allow bits from both explicit and inherited ACEs are ORed together, but a deny on
			// even one required bit fails the check. Deny ACEs are not weighed by order here: any
			// deny on a required right means no access.
			return ((allow & (int)Required) == (int)Required)
				&& ((deny & (int)Required) == 0);
		}

		/// <summary>
		/// Per-instance temp, under the shared AC temp. Cleared on every launch in case a previous
		/// instance with the same pid left it behind.
		/// </summary>
		internal string CreateInstanceTemp(int outerPid)
		{
			// PIDs are reused, so this folder may belong to an earlier, dead instance that had the
			// same pid.
			string path = Path.Combine(AcTempPath, outerPid.ToString());
			if (Directory.Exists(path))
			{
				try
				{
					Directory.Delete(path, true);
				}
				catch (Exception ex)
				{
					// If the delete fails, leftover contents stay in place. CreateDirectory below
					// does nothing to a folder that already exists.
					DiagLogFile.Current.Write(ex, "Could not clear stale instance temp '" + path + "'", false);
				}
			}
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// Delete terminated instances' temp directories. Only directories older than the
		/// threshold whose process is gone are touched.
		/// </summary>
		internal void PurgeStaleTemp(TimeSpan olderThan)
		{
			try
			{
				if (!Directory.Exists(AcTempPath))
				{
					return;
				}
				var cutoff = DateTime.UtcNow - olderThan;
				foreach (var dir in Directory.GetDirectories(AcTempPath))
				{
					try
					{
						int pid;
						// Folders with non-numeric names get no liveness check and are judged by
						// age alone.
						if (int.TryParse(Path.GetFileName(dir), out pid) && IsProcessAlive(pid))
						{
							continue;
						}
						// For example, with olderThan = 1 day, a folder last written 2 hours ago
						// is kept even if its process is gone.
						if (Directory.GetLastWriteTimeUtc(dir) > cutoff)
						{
							continue;
						}
						Directory.Delete(dir, true);
						DiagLogFile.Current.Write("Purged stale sandbox temp '" + dir + "'.");
					}
					catch (Exception ex)
					{
						DiagLogFile.Current.Write(ex, "Could not purge sandbox temp '" + dir + "'", false);
					}
				}
			}
			catch (Exception ex)
			{
				DiagLogFile.Current.Write(ex, "Sandbox temp purge failed", false);
			}
		}

		static bool IsProcessAlive(int pid)
		{
			try
			{
				using (var p = System.Diagnostics.Process.GetProcessById(pid))
				{
					return true;
				}
			}
			catch (ArgumentException)
			{
				return false;
			}
			catch (Exception)
			{
				// Unknown rather than dead, so err on the side of not deleting.
				return true;
			}
		}

		/// <summary>Read-only derivation of the SID for a moniker.</summary>
		internal static SecurityIdentifier TryDeriveSid(string moniker)
		{
			if (string.IsNullOrEmpty(moniker))
			{
				return null;
			}
			IntPtr pSid = IntPtr.Zero;
			try
			{
				int hr = SandboxNative.DeriveAppContainerSidFromAppContainerName(moniker, out pSid);
				if (hr < 0 || pSid == IntPtr.Zero)
				{
					return null;
				}
				// A null return means the moniker was empty, derivation failed, or an exception
				// was thrown. Callers cannot tell these cases apart.
				return new SecurityIdentifier(pSid);
			}
			catch (Exception)
			{
				return null;
			}
			finally
			{
				if (pSid != IntPtr.Zero)
				{
					SandboxNative.FreeSid(pSid);
				}
			}
		}

		/// <summary>Whether the pid still names the process we recorded it as.</summary>
		internal static bool IsProcessAlive(int pid, long startTicks)
		{
			if (pid <= 0)
			{
				return false;
			}
			try
			{
				using (var p = System.Diagnostics.Process.GetProcessById(pid))
				{
					// A live pid running a different program counts as not alive, which covers pid
					// reuse.
					if (!string.Equals(p.ProcessName, "BriroZa", StringComparison.OrdinalIgnoreCase))
					{
						return false;
					}
					// A startTicks of 0 means no start time was recorded, so a name match alone is
					// accepted.
					if (startTicks == 0)
					{
						return true;
					}
					// The recorded value must be UTC ticks for this comparison to hold.
					return p.StartTime.ToUniversalTime().Ticks == startTicks;
				}
			}
			catch (ArgumentException)
			{
				return false;
			}
			catch (Exception)
			{
				// Could not inspect - treat as alive.
				return true;
			}
		}

		static string GetFolderPath(SecurityIdentifier sid)
		{
			IntPtr pPath;
			int hr = SandboxNative.GetAppContainerFolderPath(sid.Value, out pPath);
			if (hr < 0 || pPath == IntPtr.Zero)
			{
				throw new InvalidOperationException(string.Format(
					"GetAppContainerFolderPath failed for {0} (HRESULT 0x{1:X8}).", sid.Value, hr));
			}
			try
			{
				string path = Marshal.PtrToStringUni(pPath);
				if (string.IsNullOrEmpty(path))
				{
					throw new InvalidOperationException("GetAppContainerFolderPath returned an empty path.");
				}
				return path;
			}
			finally
			{
				// The folder path buffer is released with FreeCoTaskMem whether or not the string
				// is usable.
				Marshal.FreeCoTaskMem(pPath);
			}
		}

		static readonly SecurityIdentifier AllApplicationPackages = new SecurityIdentifier("S-1-15-2-1");
	}
}
