/*
 * Holds the fields of one scheduled task as plain properties, so they can be filled before any
 * Realm object exists. Create then copies every field one for one into a new WinScheduledTask,
 * with no checks or conversion. The caller decides when that copy is made and where it is stored.
 */
using System;
using Diag.Lib;
using Realms;

namespace Diag.Database.Models.Win;

public sealed class WinScheduledTaskCache : IRealmObjectCache
{
	/// <summary>
	/// Path is the task's key. Two caches with the same Path produce objects with the same key.
	/// </summary>
	[PrimaryKey]
	public string Path { get; set; }
	public string ParentPath { get; set; }
	public string Compatibility { get; set; }
	public string Description  { get; set; }
	public string Author  { get; set; }
	public string Version  { get; set; }
	/// <summary>
	/// CreationDate, LastRunTime and NextRunTime keep the default DateTimeOffset when they are
	/// never set, and Create copies that default as it is.
	/// </summary>
	public DateTimeOffset CreationDate  { get; set; }
	public string Documentation  { get; set; }
	public string Uri  { get; set; }
	public string Source  { get; set; }
	public DateTimeOffset LastRunTime  { get; set; }
	public DateTimeOffset NextRunTime  { get; set; }
	public int LastTaskResult  { get; set; }
	public int NumberOfMissedRuns  { get; set; }
	public string Status  { get; set; }
	public string Flags { get; set; }
	public string MultipleInstancePolicy  { get; set; }
	public string Priority  { get; set; }
	public string RestartInterval  { get; set; }
	public int RestartCount { get; set; }
	public string ExecutionTimeLimit { get; set; }
	public string DeleteExpiredTaskAfter { get; set; }
	public string IdleDuration  { get; set; }
	public string IdleDeadline  { get; set; }
	public string LogonType  { get; set; }
	public string RunLevel  { get; set; }
	public string TokenSidType { get; set; }
	public string PrincipalId { get; set; }
	public string PrincipalName { get; set; }
	public string UserId  { get; set; }
	public string GroupId  { get; set; }
	public string RequiredPrivileges  { get; set; }

	/// <summary>
	/// Strings left null stay null in the new object. Nothing is trimmed, parsed or checked on the
	/// way across.
	/// </summary>
	public RealmObject Create()
	{
		return new WinScheduledTask()
		{
			Path = Path,
			ParentPath = ParentPath,
			Compatibility = Compatibility,
			Description = Description,
			Author = Author,
			Version = Version,
			CreationDate = CreationDate,
			Documentation = Documentation,
			Uri = Uri,
			Source = Source,
			LastRunTime = LastRunTime,
			NextRunTime = NextRunTime,
			LastTaskResult = LastTaskResult,
			NumberOfMissedRuns = NumberOfMissedRuns,
			Status = Status,
			Flags = Flags,
			MultipleInstancePolicy = MultipleInstancePolicy,
			Priority = Priority,
			RestartInterval = RestartInterval,
			RestartCount = RestartCount,
			ExecutionTimeLimit = ExecutionTimeLimit,
			DeleteExpiredTaskAfter = DeleteExpiredTaskAfter,
			IdleDuration = IdleDuration,
			IdleDeadline = IdleDeadline,
			LogonType = LogonType,
			RunLevel = RunLevel,
			TokenSidType = TokenSidType,
			PrincipalId = PrincipalId,
			PrincipalName = PrincipalName,
			UserId = UserId,
			GroupId = GroupId,
			RequiredPrivileges = RequiredPrivileges
		};
	}
}
