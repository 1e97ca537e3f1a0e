using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace BriroZa.Sandbox
{
    /// <summary>
    /// Provides a sandboxed process with read access to one host file without granting
    /// it any access to the wider user profile. Prefers a targeted NTFS ACE on the
    /// original file; falls back to a uniquely-named copy in a staging directory when
    /// the file is small, is not on a local NTFS volume, or its ACL cannot be changed
    /// by this process. Only the named file is ever exposed — never the parent directory.
    /// </summary>
    internal sealed class FileAccessGrant : IDisposable
    {
        /// <summary>Files smaller than this are copied instead of granted in place: for small
        /// archives the copy is quick and it sidesteps NTFS ACL manipulation.</summary>
        private const long CopyThresholdBytes = 256L * 1024 * 1024;
        /// <summary>
        /// The same 1 MB size is used for both stream buffers and the copy buffer, so progress is
        /// reported at most once per MB.
        /// </summary>
        private const int CopyBufferBytes = 1024 * 1024;

        private string _aclFile;
        private FileSystemAccessRule _addedRule;
        private string _stagedDirectory;
        private GrantJournal _journal;
        private string _journalId;

        private FileAccessGrant()
        {
            EffectivePath = string.Empty;
        }

        /// <summary>Host path the sandbox process should open (original path when access
        /// was added in place, otherwise the staged copy).</summary>
        internal string EffectivePath { get; private set; }

        internal bool WasStaged { get { return _stagedDirectory != null; } }

        /// <summary>
        /// Acquires a read grant for <paramref name="sourcePath"/>. <paramref name="stagingRoot"/>
        /// is the directory used when the file must be copied. A copy is used when the file
        /// is below the size threshold, the in-place ACL change is refused, or the file does
        /// not live on a local NTFS volume.
        /// </summary>
        internal static FileAccessGrant Acquire(string sourcePath,
            SecurityIdentifier containerSid,
            string stagingRoot,
            GrantJournal journal,
            Action<long, long> progress = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var grant = new FileAccessGrant();

            string fullPath = Path.GetFullPath(sourcePath);
            if (!File.Exists(fullPath))
            {
                throw new FileNotFoundException("Diagnostic archive not found", fullPath);
            }

            var info = new FileInfo(fullPath);
            // The in-place ACE is tried only for files of 256 MB or more on a fixed NTFS drive;
            // every other case falls through to staging.
            if (info.Length >= CopyThresholdBytes && IsLocalNtfsVolume(fullPath))
            {
                FileSystemAccessRule rule;
                int preExistingMask;
                if (TryGrantAcl(fullPath, containerSid, FileSystemRights.Read, out rule, out preExistingMask))
                {
                    grant._aclFile = fullPath;
                    grant._addedRule = rule;
                    grant.EffectivePath = fullPath;
                    grant._journal = journal;
                    // The grant is journaled right after the ACE is written, so it can be revoked
                    // even if this process never disposes it.
                    grant._journalId = journal.Append(fullPath, false, containerSid, rule, preExistingMask, "file");
                    Diag.LogFile.Current.Write(string.Format("Granted the sandbox read access to '{0}' in place.", fullPath));
                    return grant;
                }
            }

            string name = SanitizeFileName(Path.GetFileName(fullPath));
            // A random directory for each grant keeps concurrent stagings of the same file name
            // from colliding.
            grant._stagedDirectory = Path.Combine(stagingRoot, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(grant._stagedDirectory);
            string stagedPath = Path.Combine(grant._stagedDirectory, name);
            try
            {
                CopyWithProgress(fullPath, stagedPath, info.Length, progress, cancellationToken);
            }
            catch
            {
                // Dispose removes the partial copy and its directory, so a cancelled or failed
                // copy leaves nothing staged.
                grant.Dispose();
                throw;
            }
            grant.EffectivePath = stagedPath;
            Diag.LogFile.Current.Write(string.Format("Staged '{0}' into the sandbox as '{1}'.", fullPath, stagedPath));
            return grant;
        }

        /// <summary>
        /// Grants the sandbox write access to a save target by adding an ACE for the
        /// container on the target file alone, creating the file first when it does
        /// not exist. Returns null when the containing directory is missing, the file
        /// cannot be created or the ACE cannot be added; a file created here is removed
        /// again in the last case.
        /// </summary>
        internal static FileAccessGrant AcquireWritable(string targetPath, SecurityIdentifier containerSid, GrantJournal journal)
        {
            string fullPath = Path.GetFullPath(targetPath);
            string directory = Path.GetDirectoryName(fullPath);
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return null;
            }

            var grant = new FileAccessGrant();
            bool createdTarget = false;
            try
            {
                if (!File.Exists(fullPath))
                {
                    // CreateNew fails if the file appears between the existence check and this
                    // line, instead of truncating it.
                    using (new FileStream(fullPath, FileMode.CreateNew, FileAccess.Write, FileShare.None)) { }
                    createdTarget = true;
                }
            }
            catch (Exception ex)
            {
                Diag.LogFile.Current.Write(ex, string.Format("Could not create the save target '{0}'", fullPath), false);
                return null;
            }

            FileSystemAccessRule rule;
            int preExistingMask;
            // Only rights for this single file are granted, with no inheritance; the parent
            // directory gets no ACE.
            if (!TryGrantAcl(fullPath, containerSid,
                FileSystemRights.ListDirectory | FileSystemRights.CreateFiles | FileSystemRights.AppendData |
                FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes |
                FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes |
                FileSystemRights.ReadPermissions | FileSystemRights.Synchronize,
                out rule, out preExistingMask))
            {
                if (createdTarget)
                {
                    TryDelete(fullPath);
                }
                return null;
            }
            grant._aclFile = fullPath;
            grant._addedRule = rule;
            grant.EffectivePath = fullPath;
            grant._journal = journal;
            grant._journalId = journal.Append(fullPath, false, containerSid, rule, preExistingMask, "file");
            Diag.LogFile.Current.Write(string.Format("Granted the sandbox write access to the save target '{0}'.", fullPath));
            return grant;
        }

        private static void TryDelete(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (Exception ex)
            {
                Diag.LogFile.Current.Write(ex, string.Format("Could not remove '{0}'", path), false);
            }
        }

        /// <summary>Adds an allow ACE for the container SID and returns the explicit rule
        /// for later removal. Returns false if the ACL write is refused. Reads the
        /// pre-existing explicit allow mask for the SID first so it can be recorded
        /// alongside the grant.</summary>
        private static bool TryGrantAcl(string file, SecurityIdentifier sid, FileSystemRights rights,
            out FileSystemAccessRule rule, out int preExistingMask)
        {
            rule = null;
            preExistingMask = 0;
            try
            {
                var info = new FileInfo(file);
                FileSecurity security = info.GetAccessControl(AccessControlSections.Access);
                // The mask is read before the rule is added, so it records only what was already
                // granted explicitly.
                preExistingMask = ExplicitAllowMask(security, sid);
                var added = new FileSystemAccessRule(sid, rights, InheritanceFlags.None,
                    PropagationFlags.None, AccessControlType.Allow);
                security.AddAccessRule(added);
                info.SetAccessControl(security);
                rule = added;
                return true;
            }
            catch (Exception ex)
            {
                Diag.LogFile.Current.Write(ex, string.Format("Could not add a container ACE to '{0}'; will stage a copy instead", file), false);
                return false;
            }
        }

        private static int ExplicitAllowMask(FileSystemSecurity security, SecurityIdentifier sid)
        {
            int mask = 0;
            foreach (FileSystemAccessRule existing in security.GetAccessRules(true, false, typeof(SecurityIdentifier)))
            {
                // Only explicit allow entries for this exact SID count; inherited entries and
                // entries for other SIDs are ignored.
                if (!existing.IsInherited && existing.AccessControlType == AccessControlType.Allow && sid.Equals(existing.IdentityReference))
                {
                    mask |= (int)existing.FileSystemRights;
                }
            }
            return mask;
        }

        private static void CopyWithProgress(string source, string destination, long totalBytes,
            Action<long, long> progress, CancellationToken cancellationToken)
        {
            using (var input = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read, CopyBufferBytes))
            using (var output = new FileStream(destination, FileMode.CreateNew, FileAccess.Write, FileShare.None, CopyBufferBytes))
            {
                var buffer = new byte[CopyBufferBytes];
                long done = 0;
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    // Cancellation is checked after each read and before writing, so a cancel
                    // stops within one 1 MB block.
                    cancellationToken.ThrowIfCancellationRequested();
                    output.Write(buffer, 0, read);
                    done += read;
                    if (progress != null) progress(done, totalBytes);
                }
            }
        }

        private static bool IsLocalNtfsVolume(string path)
        {
            try
            {
                string root = Path.GetPathRoot(path);
                // A UNC root is treated as not local, so such files are always staged.
                if (string.IsNullOrEmpty(root) || root.StartsWith(@"\\", StringComparison.Ordinal))
                {
                    return false;
                }
                var drive = new DriveInfo(root);
                return drive.DriveType == DriveType.Fixed
                    && string.Equals(drive.DriveFormat, "NTFS", StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string SanitizeFileName(string name)
        {
            if (string.IsNullOrEmpty(name)) return "archive.sdz3";
            char[] invalid = Path.GetInvalidFileNameChars();
            // Invalid characters become underscores. Leading and trailing dots and spaces are
            // removed afterwards, so a name made only of those falls back to the default.
            string clean = new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray()).Trim();
            clean = clean.Trim('.', ' ');
            return clean.Length == 0 ? "archive.sdz3" : clean;
        }

        /// <summary>
        /// Can be called more than once; each part is cleared after it is released.
        /// </summary>
        public void Dispose()
        {
            if (_aclFile != null && _addedRule != null)
            {
                if (_journal != null)
                {
                    // The ACE is revoked through the journal, not removed here from the recorded
                    // rule.
                    _journal.Release(_journalId);
                }
                else
                {
                    Diag.LogFile.Current.WriteAlways(string.Format("No grant journal for '{0}'; the container ACE may be left behind.", _aclFile));
                }
                _aclFile = null;
                _addedRule = null;
                _journalId = null;
            }

            // Deleting the staged directory is best effort; a failure is logged and the directory
            // is no longer tracked.
            if (_stagedDirectory != null)
            {
                try
                {
                    if (Directory.Exists(_stagedDirectory))
                    {
                        Directory.Delete(_stagedDirectory, true);
                    }
                }
                catch (Exception ex)
                {
                    Diag.LogFile.Current.Write(ex, string.Format("Could not delete the staged archive directory '{0}'", _stagedDirectory), false);
                }
                _stagedDirectory = null;
            }
        }
    }
}
