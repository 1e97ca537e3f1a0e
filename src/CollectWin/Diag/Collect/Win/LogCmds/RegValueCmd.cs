/*
 * Sets or deletes one registry value during the Enable pass and puts it back during the undo pass.
 * Enable opens the key through RegKeyWriter and saves the current value in RegValueOld. It then
 * writes RegValue, deletes the value when IsRegValueDeleted is set, or leaves it alone when it
 * already matches. Disable reads RegValueOld to undo that work: it deletes a value that did not
 * exist before, restores a saved old value, and does nothing when nothing changed. RegValueOld is
 * therefore state shared between the two passes, so Disable depends on Enable having run on this
 * same object first. Disable saves its outcome through SetStatus into an SdLogCmdCache it creates
 * itself, while Enable writes into the sdLogCmd it is given.
 */
namespace Diag.Collect.Win.LogCmds
{
    using System;
    using Diag.Collect.LogProd;
    using Diag.Collect.Win.Api.Registry;
    using Diag.Database.Models.DalreLin;
    using static Diag.Database.Models.DalreLin.SdLogCmd.Enums;
    using Diag.Database.Models.Win;
    using Diag.Lib;

    [SdJsonDerivedType(typeof(RegValueCmd), nameof(RegValueCmd), typeof(ILogCmd))]
    public class RegValueCmd : LogCmdWin, IHasSdJsonDerivedType
    {
        public override string LogCmdName { get; } = nameof(RegValueCmd);
        
        public string Key { get; set; }

        public OsRedirection OsRedirection { get; set; }

        /// <summary>
        /// When true, Enable deletes the value instead of writing it; RegValue still supplies the
        /// name.
        /// </summary>
        public bool IsRegValueDeleted { get; set; }

        public RegValue RegValue { get; set; }

        /// <summary>
        /// Holds the value as it was before Enable changed anything; null means the value did not
        /// exist, which tells Disable whether to delete or to restore.
        /// </summary>
        public RegValue RegValueOld { get; set; }

        /// <summary>
        /// The parameterless constructor defaults to the PostReboot, Enable and Disable stages with an empty purpose.
        /// </summary>
        public RegValueCmd()
            : base(StageType.PostRebootWithEnableAndDisable, string.Empty)
        {
        }

        public RegValueCmd(string key, OsRedirection osRedirection, RegValue regValue, StageType stage, string purpose)
            : base(stage, purpose)
        {
            this.Key = key;
            this.OsRedirection = osRedirection;
            this.RegValue = regValue;
        }

        public override LogCmdUi LogCmdUiInit()
        {
            // The display text is built from RegValue, so RegValue must be set before this is
            // called.
            this.LogCmdUi = new LogCmdUi($@"Registry value named {this.RegValue.Name} is value '{this.RegValue.ToString()}'");
            return this.LogCmdUi;
        }

        public override void LogCmdCreateLog(LogCmdStatus cmdStatus)
        {
            var sdLogCmd = this.CreateSdLogCmd(cmdStatus);
            sdLogCmd.Purpose = this.LogPurpose;
            sdLogCmd.Change = $"Set the registry value {this.RegValue.Name}  with '{this.RegValue.ToString()}' for OsRedirection: {this.OsRedirection}, Key: {this.Key}";
            cmdStatus.RealmObjects.Add(sdLogCmd);
        }

        protected override void OnLogRun(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            // Any stage without the Enable flag is treated as the undo pass.
            if (cmdStatus.Stage.HasFlag(StageType.Enable))
            {
                this.Enable(cmdStatus, sdLogCmd);
            }
            else
            {
                this.Disable(cmdStatus, sdLogCmd);
            }
        }

        private void Enable(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            // Shared suffix naming the redirection and key, appended to every progress and error
            // text below.
            var errorStr = $"OsRedirection: {this.OsRedirection}, Key: {this.Key}";

            try
            {
                sdLogCmd.Change =
                    $"Registry value named '{this.RegValue.Name}' with value '{this.RegValue.ToString()}' for {errorStr}";

                // Create can return null; the two checks that follow decide whether that counts as
                // success or as an error.
                using (var key = RegKeyWriter.Create(this.OsRedirection, this.Key))
                {
                    // Deleting from a key that is absent already gives the wanted result, so this
                    // is reported as Ok rather than Error.
                    if (key == null && this.IsRegValueDeleted)
                    {
                        sdLogCmd.Change = $"Registry key is not present, thus can not delete registry value '{this.RegValue.Name}' {errorStr}";
                        cmdStatus.Status = StatusType.Ok;
                        return;
                    }

                    if (key == null)
                    {
                        cmdStatus.Error = $"Unable to read or create: {errorStr}";
                        cmdStatus.Status = StatusType.Error;
                        return;
                    }

                    // Read before any write, so Disable can restore the value; this assignment
                    // happens only once the key has opened.
                    this.RegValueOld = key.GetValue(this.RegValue.Name, Microsoft.Win32.RegistryValueOptions.None);

                    if (this.RegValueOld != null)
                    {
                        // We have an old value that we need to set back
                        if (this.RegValueOld == this.RegValue && !this.IsRegValueDeleted)
                        {
                            // Values the same do nothing
                            sdLogCmd.Change =
                                $"Not setting registry value '{this.RegValue.Name}' as it is value '{this.RegValue.ToString()}' for {errorStr}";
                            cmdStatus.Status = StatusType.Ok;
                            return;
                        }

                        // Reached when the values differ or deletion was asked for; with deletion
                        // set, the old value is removed even when it equals RegValue.
                        if (this.IsRegValueDeleted)
                        {
                            sdLogCmd.Change = $"Deleting registry value '{this.RegValue.Name}' in {errorStr}";
                            key.DeleteValue(this.RegValue.Name);
                            cmdStatus.Status = StatusType.Ok;
                            return;
                        }

                        sdLogCmd.Change =
                            $"Changing registry value {this.RegValue.Name} from '{this.RegValueOld.ToString()}' to '{this.RegValue.ToString()}' in {errorStr}";
                        // Overwrites the value, while RegValueOld keeps the prior value for the
                        // undo pass.
                        key.SetValue(this.RegValue);
                        cmdStatus.Status = StatusType.Ok;
                        return;
                    }

                    // No existing/old value so delete or set
                    if (this.IsRegValueDeleted)
                    {
                        // Nothing to do as it is not there
                        sdLogCmd.Change =
                            $"Not deleting registry value '{this.RegValue.Name}' as it is not present in {errorStr}";
                        cmdStatus.Status = StatusType.Ok;
                        return;
                    }

                    sdLogCmd.Change =
                        $"Creating registry value of '{this.RegValue.Name}' with value '{this.RegValue.ToString()}' for  {errorStr}";
                    // The value did not exist, so it is created; RegValueOld stays null, which
                    // makes Disable delete it again.
                    key.SetValue(this.RegValue);
                    cmdStatus.Status = StatusType.Ok;
                }
            }
            catch (Exception ex)
            {
                // Change is rewritten here so the saved text names the attempted operation rather
                // than the last progress step reached.
                sdLogCmd.Change =
                    $"Setting registry value named '{this.RegValue.Name}' with value '{this.RegValue.ToString()}' for {errorStr}";
                LogFile.Current.Write(ex);
                ex.SendTelemetry((new ObjectName()).FullName);
                cmdStatus.Status = StatusType.Error;
                cmdStatus.Error = ex.Message;
            }
        }

        private void Disable(LogCmdStatus cmdStatus, SdLogCmdCache sdLogCmd)
        {
            // Disable records into this fresh SdLogCmdCache; the sdLogCmd argument is not read in
            // this method.
            var sdLogCmdCache = this.CreateSdLogCmd(cmdStatus);
            sdLogCmdCache.Purpose = this.LogPurpose;
            var errorStr = $"OsRedirection: {this.OsRedirection}, Key: {this.Key}";

            // These two early returns sit before the try, whose finally would otherwise save the
            // status, so each one calls SetStatus itself.
            if (this.IsError())
            {
                cmdStatus.Status = StatusType.Skipped;
                cmdStatus.Error = $"Skipped due to error when trying to enable";
                this.SetStatus(cmdStatus, sdLogCmdCache);
                return;
            }

            // An empty LogStatus marks the pass as Blocked rather than attempting an undo.
            if (this.LogStatus.Count == 0)
            {
                cmdStatus.Status = StatusType.Blocked;
                cmdStatus.Error = "Skipped as earlier command had an error";
                this.SetStatus(cmdStatus, sdLogCmdCache);
                return;
            }

            try
            {
                // Nothing existed and deletion was asked for, so Enable changed nothing and there
                // is nothing to restore.
                if (this.RegValueOld == null && this.IsRegValueDeleted)
                {
                    sdLogCmdCache.Change =
                        $"Not creating old registry value '{this.RegValue.Name}' as it was not present in {errorStr}";
                    cmdStatus.Status = StatusType.Ok;
                    return;
                }

                // Enable created this value, so undoing it means deleting it.
                if (this.RegValueOld == null)
                {
                    // No value so delete it
                    sdLogCmdCache.Change =
                        $"Deleting registry value '{this.RegValue.Name}' as it was not present in {errorStr}";
                    using (var key = RegKeyWriter.Create(this.OsRedirection, this.Key))
                    {
                        if (key == null)
                        {
                            cmdStatus.Status = StatusType.Error;
                            cmdStatus.Error = "Unable to access the key";
                        }
                        else
                        {
                            key.DeleteValue(this.RegValue.Name);
                            cmdStatus.Status = StatusType.Ok;
                        }
                    }

                    return;
                }

                // Enable left the value alone because it already matched, so there is nothing to
                // reset.
                if (this.RegValueOld == this.RegValue && !this.IsRegValueDeleted)
                {
                    sdLogCmdCache.Change =
                        $"Not resetting registry value '{this.RegValue.Name}' as it was value '{this.RegValue.ToString()}' in {errorStr}";
                    cmdStatus.Status = StatusType.Ok;
                    return;
                }

                sdLogCmdCache.Change =
                    $"Resetting registry value '{this.RegValue.Name}' to '{this.RegValueOld.ToString()}' in {errorStr}";
                using (var key = RegKeyWriter.Create(this.OsRedirection, this.Key))
                {
                    if (key == null)
                    {
                        cmdStatus.Status = StatusType.Error;
                        cmdStatus.Error = "Unable to access the key";
                    }
                    else
                    {
                        // Writes back the saved value; this also re-creates a value that Enable
                        // deleted.
                        key.SetValue(this.RegValueOld);
                        cmdStatus.Status = StatusType.Ok;
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
                ex.SendTelemetry((new ObjectName()).FullName);
                cmdStatus.Status = StatusType.Error;
                cmdStatus.Error = ex.Message;
            }
            finally
            {
                // Runs for the early returns inside the try as well, so every outcome is saved to
                // sdLogCmdCache.
                this.SetStatus(cmdStatus, sdLogCmdCache);
            }
        }
    }
}
