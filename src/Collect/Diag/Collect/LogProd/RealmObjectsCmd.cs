/*
 * Hands a preset list of realm objects to the shared command status by appending them to its realm
 * object list. A null or empty list still completes the stage. Any exception is logged and
 * recorded as an error with its message.
 */
using System;
using System.Collections.Generic;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;

namespace Diag.Collect.LogProd;

/// <summary>
/// Used to prepare realm objects to be written to db as part of a log command stage plan.
/// </summary>
[SdJsonDerivedType(typeof(RealmObjectsCmd), "Diag.Collect.LogProd.RealmObjectsCmd", typeof(ILogCmd))]
public class RealmObjectsCmd : LogCmd, IHasSdJsonDerivedType
{
    public override string LogCmdName => nameof(RealmObjectsCmd);
    public List<IRealmObjectCache>? RealmObjects { get; set; }

    public RealmObjectsCmd()
    {
    }

    public RealmObjectsCmd(SdLogCmd.Enums.StageType stage, string purpose) : base(stage, purpose)
    {
    }

    protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
    {
        try
        {
            // The property pattern skips both a null list and an empty one.
            if (RealmObjects is { Count: > 0 })
            {
                cmdStatus.RealmObjects.AddRange(RealmObjects);
            }

            cmdStatus.Status = SdLogCmd.Enums.StatusType.Completed;
        }
        catch (Exception e)
        {
            LogFile.Current.Write(e);
            cmdStatus.Status = SdLogCmd.Enums.StatusType.Error;
            cmdStatus.Error = e.Message;
        }
    }
}
