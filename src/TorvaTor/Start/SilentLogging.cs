/*
 * Drives one timed round of product logging without a UI. Run collects the actions of the
 * session's logging products for the Init stage, runs their Enable commands, sleeps for the
 * requested minutes, then runs their Disable commands. Each pass queues one record per action with
 * its status, plus any objects the commands produced, into the user data's config store. Queues
 * are flushed in a finally block, and Disable is still attempted if an exception occurs while
 * logging is on.
 */
using Diag.Archive;
using Diag.Collect.LogProd;
using Diag.CmdLineCommands;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdLogCmd;
using static Diag.Database.Models.DalreLin.SdProductAction;
using Diag.Lib;
using Diag.Script;
using ActionType = Diag.Database.Models.DalreLin.SdProductAction.Enums.ActionType;
using LogDbStatus = Diag.Database.Models.DalreLin.SdLogCmd.Enums.StatusType;

using System;
using System.Collections.Generic;
using System.Threading;

namespace Diag.Collect.Win.Start
{
  class SilentLogging
  {
    /// <summary>
    /// Becomes Error on the first failing command, and later passes do not set it back.
    /// </summary>
    private Diag.Database.Models.DalreLin.SdLogCmd.Enums.StatusType _debugStatus;
    private readonly UserData _userData;
    private readonly CmdLineSdLogging _sdLogging;
    /// <summary>
    /// True from just before the Enable pass until just before the Disable pass. The catch block
    /// therefore runs Disable only if enabling had started and Disable had not yet begun.
    /// </summary>
    private bool _isLogging;
    private List<LogAction> _logActions = new List<LogAction>();

    public SilentLogging(UserData userData, CmdLineSdLogging sdLogging)
    {
      _userData = userData;
      _sdLogging = sdLogging;
    }

    public void Run()
    {
      try
      {
        _userData.EnableQueues(Sdz3File.ModeType.Write);
        CreateActions(Database.Models.DalreLin.SdLogCmd.Enums.StageType.Init);

        _isLogging = true;
        RunActions(Database.Models.DalreLin.SdLogCmd.Enums.StageType.Enable);
        LogFile.Current.Write($"Product logging enabled, waiting for {_sdLogging.ForMinutes} minutes");
        // Blocks the calling thread for the whole window; nothing here ends it early.
        System.Threading.Thread.Sleep(TimeSpan.FromMinutes(_sdLogging.ForMinutes));
        LogFile.Current.Write($"Completed Product logging of {_sdLogging.ForMinutes} minutes, disabling logging");
        _isLogging = false;
        RunActions(Database.Models.DalreLin.SdLogCmd.Enums.StageType.Disable);
      }
      catch (Exception ex)
      {
        LogFile.Current.Write(ex);
        if (_isLogging)
        {
          RunActions(Database.Models.DalreLin.SdLogCmd.Enums.StageType.Disable);
        }
      }
      finally
      {
        // Runs on both normal and exception exits, so entries queued so far are flushed even after
        // an error.
        _userData.FlushQueues();
      }
    }

    private void CreateActions(Database.Models.DalreLin.SdLogCmd.Enums.StageType stage)
    {
      try
      {
        int startCount = 0;
        foreach (LogProduct prod in LogSession.Current.LogProducts)
        {
          if (prod.IsForStage(stage))
          {
            // Each product taking part in Init gets one product-logging action record queued.
            if ((stage & Database.Models.DalreLin.SdLogCmd.Enums.StageType.Init) == Database.Models.DalreLin.SdLogCmd.Enums.StageType.Init)
            {
              _userData.DbConfig.Enqueue(
                new SdProductActionCache(prod.ProductShortName, ActionType.ProductLogging));
            }
            foreach (LogAction action in prod.LogActions)
            {
              // Only actions for the stage are kept, and every later RunActions call reuses this
              // list.
              if (action.IsForStage(stage))
              {
                _logActions.Add(action);
                startCount++;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        LogFile.Current.Write(ex);
      }
    }

    private void RunActions(Database.Models.DalreLin.SdLogCmd.Enums.StageType stage)
    {
      {
        if (_logActions == null || _logActions.Count == 0)
        {
          LogFile.Current.Write($"RunActions IsThreadDone set to true as _logActions is null: {_logActions == null}, count: {_logActions?.Count}");
          return;
        }
        // An error stops the remaining actions only when the stage carries the Enable flag.
        bool isStopRunning = stage.HasFlag(Database.Models.DalreLin.SdLogCmd.Enums.StageType.Enable);
        var realmObjects = new List<IRealmObjectCache>();
        foreach (LogAction action in _logActions)
        {
          var errors = new List<string>();
          foreach (ILogCmd cmd in action.LogCmds)
          {
            // A command runs only if its LogStage holds every bit of the stage; for example, a
            // command marked Enable|Disable runs in both passes.
            if ((cmd.LogStage & stage) != stage) { continue; }

            var status = new LogCmdStatus(true, stage, action, _userData);
            try
            {
              cmd.LogRun(status);
              realmObjects.AddRange(status.RealmObjects);
              if (status.Status != LogDbStatus.Error)
              {
                if (status.DbWriteCmds.Count > 0)
                {
                  LogSession.Current.DbWrites.AddRange(status.DbWriteCmds);
                }
                continue;
              } // else error
              _debugStatus = LogDbStatus.Error;
              string error = String.IsNullOrEmpty(status.Error) ? "Error" : status.Error;
              errors.Add(error);
              // The first failing command ends this action and skips its later commands, but the
              // remaining actions still run unless the stop rule below applies.
              break;
            }
            catch (Exception ex)
            {
              LogFile.Current.Write(ex);
              string error = "Exception: " + ex.Message;
              _debugStatus = LogDbStatus.Error;
              errors.Add(error);
              realmObjects.AddRange(status.RealmObjects);
              break;
            }
          }
          // Each action stops at its first error, so errors holds at most one entry here, and that
          // text becomes the status message.
          string errorStr =
            (errors.Count == 0) ? string.Empty : (errors.Count > 1) ? $"{errors.Count} errors by commands" : errors[0];
          realmObjects.Add(new SdLogActionCache()
          {
            DateTimeUtc = DateTimeOffset.Now,
            Description = action.Description,
            Id = action.Id,
            Name = action.Name,
            ProductShortNameStr = action.ProductShortName.ToString(),
            StageStr = stage.ToString(),
            StatusStr = errorStr.IsNullOrEmpty() ? Database.Models.DalreLin.SdLogCmd.Enums.StatusType.NoError.ToString() : Database.Models.DalreLin.SdLogCmd.Enums.StatusType.Error.ToString(),
            StatusMessage = errorStr
          });
          if (isStopRunning && _debugStatus == LogDbStatus.Error)
          {
            break;
          }
        }
        if (_debugStatus == LogDbStatus.IsRunning)
        {
          _debugStatus = LogDbStatus.NoError;
        }
        // LogDbWriteActions to DB
        foreach (IRealmObjectCache action in realmObjects)
        {
          // Everything gathered in this pass is queued together, after all actions have run or the
          // pass was stopped.
          _userData.DbConfig.Enqueue(action);
        }
      }
    }
  }
}
