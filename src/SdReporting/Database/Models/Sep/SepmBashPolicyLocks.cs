using System;

using MongoDB.Bson;

using Realms;

namespace Diag.Database.Models.Sep {
  /// <summary>
  /// Every lock setting is kept as a string even where the existing comments describe Boolean
  /// values, so each value is stored as the manager reports it and callers must parse it
  /// themselves. Id is a plain property, not marked as a Realm primary key, so Realm does not
  /// enforce uniqueness and the same policy can be stored more than once unless writers check
  /// first. Being a RealmObject, an instance read from the database is live, and its setters work
  /// only inside a write transaction. Adding, renaming or retyping a property changes the Realm
  /// schema, so existing database files need a schema version bump or a migration before they will
  /// open.
  /// </summary>
  public sealed class SepmBashPolicyLocks : RealmObject {
    /// <summary>
    /// Represents the Bash policy id in Sepm.
    /// </summary>
    public string Id { get; set; }
    /// <summary>
    /// Represents a name of a Bash policy to lock.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// Represents the state of the policy.
    /// </summary>
    public string Locked { get; set; }
    /// <summary>
    /// Represents the policy state of the HighConfidence heuristic (SHASQ detections) configuration page Control Attacks That Spawn Shells detection type.
    /// </summary>
    public string LockHighConfidenceAction { get; set; }
    /// <summary>
    /// Represents the policy state of the LowConfidence heuristic (SHASQ detections) configuration page Control Attacks That Spawn Shells detection type.
    /// </summary>
    public string LockLowConfidenceAction { get; set; }
    /// <summary>
    /// Represents the policy setting AggressiveMode that appears in the UI by selecting Monitor and blocking mode. The MitigationAggressiveMode setting can have the following Boolean values:  true false Default value: false
    /// </summary>
    public string LockAggressiveMode { get; set; }
    /// <summary>
    /// Represents the policy state of the Hardening Setting configuration of DNS change detection. The state can have the following Boolean values:  true false Default value: false
    /// </summary>
    public string LockDNSChangeDetectAction { get; set; }
    /// <summary>
    /// Represents the policy state of the Hardening Setting configuration of Host file change detection. The state can have the following Boolean values:  true false Default value: false
    /// </summary>
    public string LockHostFileChangeDetectAction { get; set; }
    /// <summary>
    /// Represents the policy state of the reporting configuration Report Suspicious Behavior. The state can have the following Boolean values:  true false Default value: false
    /// </summary>
    public string LockBPEHighConfidenceAction { get; set; }
    /// <summary>
    /// Represents the policy state of the reporting configuration Report Heuristic End Point Security Malware. The state can have the following Boolean values:  true false Default value: false
    /// </summary>
    public string LockBPELowConfidenceAction { get; set; }
    /// <summary>
    /// Represents the policy state of the alerting configuration Display Alert. The state can have the following Boolean values:  true false Default value: false
    /// </summary>
    public string LockDisplayAlert { get; set; }
    /// <summary>
    /// Represents the policy state of the alerting configuration Ask user to terminate compromised or affected process. The state can have the following Boolean values:  true false Default value: false
    /// </summary>
    public string LockPromptTerminateProcess { get; set; }
    /// <summary>
    /// Represents the policy state of the alerting configuration Ask user to disable and enable the service if malicious activity occurs. The state can have the following Boolean values:  true false Default value: false
    /// </summary>
    public string LockPromptStopService { get; set; }
  }
}
