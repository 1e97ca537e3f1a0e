using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;

namespace BriroZa.Sandbox;

/// <summary>
/// Journals every file system grant made to an AppContainer SID before it is made, so that grants
/// outlive the process that made them. A later run replays the file and revokes again whatever was
/// not released. An entry is revoked only when it names one of the known SIDs and, unless forced,
/// its owner is no longer running.
/// </summary>
internal sealed class GrantJournal
{
    private GrantJournal(string path, int ownerPid, long ownerStartTicks)
    {
        _path = path;
        _ownerPid = ownerPid;
        _ownerStartTicks = ownerStartTicks;
    }

    /// <summary>Opens the journal file under the broker root and compacts it if it has grown large.</summary>
    internal static GrantJournal Open(string brokerRoot)
    {
        if (string.IsNullOrEmpty(brokerRoot))
        {
            throw new ArgumentException("brokerRoot is required", nameof(brokerRoot));
        }
        // The journal file lives directly under the broker root, so the folder must exist before
        // any append or compaction opens it.
        Directory.CreateDirectory(brokerRoot);
        var owner = Process.GetCurrentProcess();
        // StartTime is in local time.
        long ownerStartTicks;
        try
        {
            // Stored as UTC ticks so a later run can compare it with the start time of whatever
            // process now holds the same PID; a reused PID has a different start time.
            ownerStartTicks = owner.StartTime.ToUniversalTime().Ticks;
        }
        catch (Exception)
        {
            // Zero is kept when the start time cannot be read; owner checks then match only
            // records that also hold zero.
            ownerStartTicks = 0;
        }
        var journal = new GrantJournal(System.IO.Path.Combine(brokerRoot, FileName), owner.Id, ownerStartTicks);
        // Compaction runs once at open, before any grant of this run is appended.
        journal.Compact();
        return journal;
    }

    internal string Path => _path;

    /// <summary>Journals a grant before it is made. Returns the record identifier so the caller can release it.</summary>
    internal string Append(string path, bool isDirectory, SecurityIdentifier sid, FileSystemAccessRule rule,
        int preExistingMask, string kind)
    {
        var record = new GrantJournalRecord
        {
            Op = OpGrant,
            Id = Guid.NewGuid().ToString("N"),
            Path = System.IO.Path.GetFullPath(path).TrimEnd('\\'),
            IsDirectory = isDirectory,
            Sid = sid.Value,
            Rights = (int)rule.FileSystemRights,
            Inheritance = (int)rule.InheritanceFlags,
            Propagation = (int)rule.PropagationFlags,
            PreExistingMask = preExistingMask,
            OwnerPid = _ownerPid,
            OwnerStartTicks = _ownerStartTicks,
            Kind = kind,
            TimestampUtc = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture)
        };
        // Rights another outstanding grant added are that grant's to revoke, not held before this
        // one; what was held before that grant still is. A journal that can't be read leaves the
        // mask as given, and the record is still written.
        try
        {
            foreach (var other in OthersOnPath(ReadOutstanding(), record))
            {
                record.PreExistingMask = (record.PreExistingMask & ~other.Rights) | other.PreExistingMask;
            }
        }
        catch (Exception e)
        {
            Diag.LogFile.Current.WriteAlways($"Could not read the sandbox grant journal '{_path}': {e.Message}");
        }
        // The record is written before the ACE is applied, so a crash between the two leaves an
        // entry that a later run can still revoke.
        WriteRecord(record);
        return record.Id;
    }

    /// <summary>Marks a grant released. If the grant is still outstanding, its rights are taken out first, less any that another outstanding grant to the SID holds on the path; when that fails the entry is left outstanding.</summary>
    internal void Release(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            return;
        }
        try
        {
            GrantJournalRecord? record = null;
            var outstanding = ReadOutstanding();
            foreach (var item in outstanding)
            {
                if (string.Equals(item.Id, id, StringComparison.Ordinal))
                {
                    record = item;
                    break;
                }
            }
            // A missing record means it was already released or dropped; the release line is still
            // written, and a duplicate release is harmless because releases are only collected
            // into a set.
            if (record != null && !TryRevoke(record, outstanding, out var revokeReason))
            {
                Diag.LogFile.Current.WriteAlways($"Could not revoke the container ACE on '{record.Path}': {revokeReason}");
                return; // the entry stays outstanding; the next run retries the revoke and then the release
            }
            WriteRecord(new GrantJournalRecord
            {
                Op = OpRelease,
                Id = id,
                TimestampUtc = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture)
            });
        }
        catch (Exception e)
        {
            Diag.LogFile.Current.WriteAlways($"Grant journal release failed for id '{id}': {e.Message}");
        }
    }

    /// <summary>
    /// Revokes every outstanding grant recorded under one of <paramref name="knownSids"/> whose
    /// owning process is gone, marking each one released once it is revoked. With
    /// <paramref name="force"/> the owner check is skipped. Entries older than the maximum age are
    /// dropped without revoking. Returns the number of grants revoked.
    /// </summary>
    internal int ReplayAndRevokeOrphans(IReadOnlyCollection<SecurityIdentifier> knownSids, bool force)
    {
        var revoked = 0;
        try
        {
            var outstanding = ReadOutstanding();
            var replayed = 0;
            foreach (var record in outstanding)
            {
                // Counts every entry looked at, including ones skipped as foreign or still owned,
                // so a large journal cannot stall startup; the rest wait for a later run.
                if (replayed >= MaxReplayPerStartup)
                {
                    Diag.LogFile.Current.WriteAlways(
                        $"Grant journal replay stopped after {MaxReplayPerStartup} entries; the rest are left for the next run.");
                    break;
                }
                replayed++;
                // Entries for SIDs this run does not recognise are left untouched and stay
                // outstanding.
                if (!IsOurs(record, knownSids))
                {
                    continue;
                }
                if (IsTooOld(record))
                {
                    Diag.LogFile.Current.WriteAlways(
                        $"Grant journal entry for '{record.Path}' is older than {MaxAge.TotalDays} days; dropping it without revoking.");
                    // Written as released without touching the ACL, so the entry is never replayed
                    // again.
                    MarkReleased(record.Id);
                    continue;
                }
                // Without force, grants held by this process or by another live run are kept even
                // though they are outstanding.
                if (!force && IsOwnerAlive(record))
                {
                    continue; // a worker from this run, or a run that is still in progress
                }
                // Read again, so a grant revoked earlier in this loop no longer keeps its rights.
                if (TryRevoke(record, ReadOutstanding(), out var failureReason))
                {
                    Diag.LogFile.Current.WriteAlways($"Removed a leftover sandbox ACE from '{record.Path}'.");
                    MarkReleased(record.Id);
                    revoked++;
                }
                else
                {
                    // Not marked released, so the next replay tries the same entry again.
                    Diag.LogFile.Current.WriteAlways($"Could not remove a leftover sandbox ACE from '{record.Path}': {failureReason}");
                }
            }
        }
        catch (Exception e)
        {
            Diag.LogFile.Current.WriteAlways($"Grant journal replay failed: {e.Message}");
        }
        return revoked;
    }

    /// <summary>Removes the grant, then reads the ACL again and removes what is still there. Rights that the other <paramref name="outstanding"/> grants to the SID hold on the path are left.</summary>
    internal static bool TryRevoke(GrantJournalRecord record, IEnumerable<GrantJournalRecord> outstanding, out string? failureReason)
    {
        // An empty reason means success; callers only read it after a false return.
        failureReason = string.Empty;
        if (string.IsNullOrEmpty(record.Path) || string.IsNullOrEmpty(record.Sid))
        {
            failureReason = "the journal entry is incomplete";
            return false;
        }
        // Only AppContainer SIDs are revoked.
        if (!record.Sid.StartsWith(AppContainerSidPrefix, StringComparison.OrdinalIgnoreCase))
        {
            failureReason = "the entry does not name an AppContainer SID";
            return false;
        }
        try
        {
            var sid = new SecurityIdentifier(record.Sid);
            var rights = (FileSystemRights)record.Rights;
            var inheritance = (InheritanceFlags)record.Inheritance;
            var propagation = (PropagationFlags)record.Propagation;
            var rule = new FileSystemAccessRule(sid, rights, inheritance, propagation, AccessControlType.Allow);
            // Rights held before this grant, or held now by another outstanding grant, are kept.
            var kept = record.PreExistingMask;
            foreach (var other in OthersOnPath(outstanding, record))
            {
                kept |= other.Rights;
            }
            if (record.IsDirectory)
            {
                var dir = new DirectoryInfo(record.Path);
                if (!dir.Exists)
                {
                    // A path that is gone carries no ACE, so it counts as revoked and the entry
                    // can be released.
                    return true; // nothing left to revoke
                }
                var security = dir.GetAccessControl(AccessControlSections.Access);
                // RemoveAccessRuleSpecific only drops an ACE matching rights, flags and type
                // exactly; if the ACL merged it with another ACE for the same SID, Converge
                // handles the remainder. With rights to keep, an exact match may hold them too,
                // so Converge alone takes out what is this grant's.
                if (kept == 0)
                {
                    security.RemoveAccessRuleSpecific(rule);
                }
                dir.SetAccessControl(security);
                return Converge(
                    () => new DirectoryInfo(record.Path).GetAccessControl(AccessControlSections.Access),
                    (s) => new DirectoryInfo(record.Path).SetAccessControl((DirectorySecurity)s),
                    sid, rights, inheritance, propagation, kept, out failureReason);
            }
            var file = new FileInfo(record.Path);
            if (!file.Exists)
            {
                return true;
            }
            var fileSecurity = file.GetAccessControl(AccessControlSections.Access);
            if (kept == 0)
            {
                fileSecurity.RemoveAccessRuleSpecific(rule);
            }
            file.SetAccessControl(fileSecurity);
            return Converge(
                () => new FileInfo(record.Path).GetAccessControl(AccessControlSections.Access),
                (s) => new FileInfo(record.Path).SetAccessControl((FileSecurity)s),
                sid, rights, inheritance, propagation, kept, out failureReason);
        }
        catch (Exception e)
        {
            failureReason = e.Message;
            return false;
        }
    }

    /// <summary>After the first removal, reads again and removes the remainder if anything granted is still there. preExistingMask bits, held before the grant or by another outstanding grant, are never taken out.</summary>
    private static bool Converge(Func<FileSystemSecurity> read, Action<FileSystemSecurity> write, SecurityIdentifier sid,
        FileSystemRights granted, InheritanceFlags inheritance, PropagationFlags propagation, int preExistingMask,
        out string? failureReason)
    {
        failureReason = string.Empty;
        // Only the bits this grant added matter; rights outside the granted mask are not checked.
        int present = ExplicitAllowMask(read(), sid) & (int)granted & ~preExistingMask;
        if (present == 0)
        {
            return true;
        }
        var again = read();
        // With no rights held before the grant nor by another outstanding grant, every explicit ACE
        // for the SID belongs to this grant and all are purged.
        if (preExistingMask == 0)
        {
            again.PurgeAccessRules(sid);
        }
        else
        {
            // Example: granted 0x1F01FF with a pre-existing 0x1200A9 leaves 0x0D0156 to remove, so
            // the earlier read access survives.
            var removable = (FileSystemRights)((int)granted & ~preExistingMask);
            if (removable == 0)
            {
                // Everything granted was already held before, so nothing may be removed and the
                // result counts as revoked.
                return true;
            }
            again.RemoveAccessRule(new FileSystemAccessRule(sid, removable, inheritance, propagation, AccessControlType.Allow));
        }
        write(again);
        present = ExplicitAllowMask(read(), sid) & (int)granted & ~preExistingMask;
        if (present == 0)
        {
            return true;
        }
        // Reported in hex, for example 0x116 when those rights are still set after the purge.
        failureReason = $"0x{present:X} of the granted rights are still present after two attempts";
        return false;
    }

    /// <summary>The other outstanding grants to the same SID on the same path.</summary>
    private static IEnumerable<GrantJournalRecord> OthersOnPath(IEnumerable<GrantJournalRecord> outstanding, GrantJournalRecord record)
    {
        foreach (var other in outstanding)
        {
            if (!string.Equals(other.Id, record.Id, StringComparison.Ordinal)
                && string.Equals(other.Sid, record.Sid, StringComparison.OrdinalIgnoreCase)
                && string.Equals(other.Path, record.Path, StringComparison.OrdinalIgnoreCase))
            {
                yield return other;
            }
        }
    }

    private static int ExplicitAllowMask(FileSystemSecurity security, SecurityIdentifier sid)
    {
        var mask = 0;
        foreach (FileSystemAccessRule rule in security.GetAccessRules(true, false, typeof(SecurityIdentifier)))
        {
            // Inherited and deny entries are ignored, because a grant only ever adds an explicit
            // allow ACE on the path itself.
            if (!rule.IsInherited && rule.AccessControlType == AccessControlType.Allow && sid.Equals(rule.IdentityReference))
            {
                mask |= (int)rule.FileSystemRights;
            }
        }
        return mask;
    }

    private static bool IsOurs(GrantJournalRecord record, IReadOnlyCollection<SecurityIdentifier> knownSids)
    {
        if (string.IsNullOrEmpty(record.Sid))
        {
            return false;
        }
        foreach (var sid in knownSids)
        {
            if (string.Equals(sid.Value, record.Sid, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }
        return false;
    }

    private static bool IsTooOld(GrantJournalRecord record)
    {
        if (!DateTime.TryParse(record.TimestampUtc, CultureInfo.InvariantCulture,
                DateTimeStyles.RoundtripKind, out var when))
        {
            // An unreadable timestamp is treated as recent, so the entry is kept and replayed
            // rather than dropped.
            return false;
        }
        return DateTime.UtcNow - when.ToUniversalTime() > MaxAge;
    }

    private bool IsOwnerAlive(GrantJournalRecord record)
    {
        // Matching this process is decided here without an OS call, so grants made by this run are
        // never revoked as orphans mid-run.
        if (record.OwnerPid == _ownerPid && record.OwnerStartTicks == _ownerStartTicks)
        {
            return true;
        }
        return AppContainerProfile.IsProcessAlive(record.OwnerPid, record.OwnerStartTicks);
    }

    private void MarkReleased(string id)
    {
        WriteRecord(new GrantJournalRecord
        {
            Op = OpRelease,
            Id = id,
            TimestampUtc = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture)
        });
    }

    private void WriteRecord(GrantJournalRecord record)
    {
        try
        {
            var line = Diag.Sandbox.BrokerJson.Serialize(record) + "\n";
            var bytes = Encoding.UTF8.GetBytes(line);
            // Each record goes out in one write of a whole line under the mutex, so concurrent
            // brokers do not interleave within a line.
            WithMutex(() =>
            {
                using var stream = new FileStream(_path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite,
                    4096, FileOptions.WriteThrough);
                stream.Write(bytes, 0, bytes.Length);
                // Flushed to disk so the grant entry survives a crash right after the ACE is
                // applied.
                stream.Flush(true);
            });
        }
        catch (Exception e)
        {
            Diag.LogFile.Current.WriteAlways($"Could not write to the sandbox grant journal '{_path}': {e.Message}");
        }
    }

    /// <summary>Unreleased grants, in journal order.</summary>
    private List<GrantJournalRecord> ReadOutstanding()
    {
        var grants = new Dictionary<string, GrantJournalRecord>(StringComparer.Ordinal);
        var order = new List<string>();
        var released = new HashSet<string>(StringComparer.Ordinal);
        WithMutex(() =>
        {
            if (!File.Exists(_path))
            {
                return;
            }
            using var stream = new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            using var reader = new StreamReader(stream, Encoding.UTF8);
            string? line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.Length == 0)
                {
                    continue;
                }
                GrantJournalRecord? record;
                try
                {
                    record = Diag.Sandbox.BrokerJson.Deserialize<GrantJournalRecord>(line);
                }
                catch (Exception)
                {
                    // A line that does not parse is skipped instead of failing the whole read.
                    continue; // a torn line from a write that was cut short
                }
                if (record == null || string.IsNullOrEmpty(record.Id) || string.IsNullOrEmpty(record.Op))
                {
                    continue;
                }
                if (string.Equals(record.Op, OpRelease, StringComparison.Ordinal))
                {
                    released.Add(record.Id);
                }
                else if (string.Equals(record.Op, OpGrant, StringComparison.Ordinal)
                    && !grants.ContainsKey(record.Id))
                {
                    grants.Add(record.Id, record);
                    order.Add(record.Id);
                }
            }
        });
        var result = new List<GrantJournalRecord>();
        foreach (var id in order)
        {
            // A release can appear before or after its grant; it hides the grant either way
            // because all lines are read first.
            if (!released.Contains(id))
            {
                result.Add(grants[id]);
            }
        }
        return result;
    }

    /// <summary>Rewrites the file as just the outstanding grants once it has grown large. The new content is staged and then copied over the old file.</summary>
    private void Compact()
    {
        List<GrantJournalRecord> outstanding;
        try
        {
            if (!File.Exists(_path) || new FileInfo(_path).Length < CompactBytes)
            {
                return;
            }
            // Read before taking the mutex for the rewrite; an append from another process between
            // the two is not in the list and is lost by the copy.
            outstanding = ReadOutstanding();
            WithMutex(() =>
            {
                var staging = _path + ".tmp";
                using (var stream = new FileStream(staging, FileMode.Create, FileAccess.Write, FileShare.None))
                using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
                {
                    foreach (var record in outstanding)
                    {
                        writer.Write(Diag.Sandbox.BrokerJson.Serialize(record) + "\n");
                    }
                }
                // Copying over the journal keeps the same file in place for readers that share it;
                // the staging file is removed only after the copy succeeds.
                File.Copy(staging, _path, true);
                File.Delete(staging);
            });
        }
        catch (Exception e)
        {
            Diag.LogFile.Current.Write(e, "Could not compact the sandbox grant journal", false);
        }
    }

    private static void WithMutex(Action action)
    {
        using var mutex = new Mutex(false, MutexName);
        var owned = false;
        try
        {
            try
            {
                // After the timeout the action still runs without the mutex, so a stuck holder
                // slows callers but never blocks them.
                owned = mutex.WaitOne(MutexTimeout);
            }
            catch (AbandonedMutexException)
            {
                // The abandoned mutex is now held by this thread and must be released like a
                // normal acquire.
                owned = true; // a crashed holder; its writes are whole lines and still valid
            }
            action();
        }
        finally
        {
            if (owned)
            {
                try
                {
                    mutex.ReleaseMutex();
                }
                catch (ApplicationException)
                {
                }
            }
        }
    }

    private const string FileName = "grants.jsonl";
    /// <summary>
    /// The Local namespace scopes the mutex to the current session.
    /// </summary>
    private const string MutexName = @"Local\BriroZa3.GrantJournal";
    /// <summary>
    /// 1 MiB; below that compaction is skipped.
    /// </summary>
    private const long CompactBytes = 1024 * 1024;
    private const int MaxReplayPerStartup = 512;
    private const string AppContainerSidPrefix = "S-1-15-2-";
    private const string OpGrant = "grant";
    private const string OpRelease = "release";
    private static readonly TimeSpan MutexTimeout = TimeSpan.FromSeconds(10);
    private static readonly TimeSpan MaxAge = TimeSpan.FromDays(30);

    private readonly string _path;
    private readonly int _ownerPid;
    private readonly long _ownerStartTicks;
}
