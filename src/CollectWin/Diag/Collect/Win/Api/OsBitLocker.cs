/*
 * Reads every volume exposed by the WMI Win32_EncryptableVolume class and queues one
 * FsDriveBitLockerCache record per volume. Collect enumerates the instances, and
 * CreateFsDriveBitLocker reads each volume's properties. Only when protection is on does it also
 * call the class's WMI methods for version, lock status, identification field and key protectors.
 * Each helper catches its own failures and substitutes a fixed fallback, so one unreadable
 * property or method does not abort a volume; only a failure during enumeration ends Collect
 * early.
 */
using Diag.Database.Models.FileSystem;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using System;
using System.Management;
using System.Text;

namespace Diag.Collect.Win.Api
{
    using Script = Diag.Script;
    public class OsBitLocker : Script.DbWriteCmd
    {
        public override string NameSpace { get => new ObjectName().Namespace; }

        protected override string InitialTitle => "Collecting BitLocker Information";

        protected override Script.CmdResult OnExecute(UserData userData, Script.Message message)
        {
            Script.Status status = Collect(message);
            return new Script.CmdResult(status, null);
        }


        private Script.Status Collect(Script.Message message)
        {
            try
            {
                //https://docs.microsoft.com/en-us/previous-versions/windows/desktop/legacy/bb267310(v=vs.85)
                string scope = @"\\.\ROOT\CIMV2\Security\MicrosoftVolumeEncryption";
                string path = @"Win32_EncryptableVolume";

                //https://docs.microsoft.com/en-us/windows/win32/secprov/win32-encryptablevolume-methods
                //https://docs.microsoft.com/en-us/windows/desktop/secprov/win32-encryptablevolume-getkeyprotectortype

                ManagementClass WMI = new ManagementClass(scope + ":" + path);

                // Cancellation is checked after each volume is queued, so a cancel stops the loop
                // between volumes and becomes Status.Canceled.
                foreach (ManagementBaseObject generator in WMI.GetInstances())
                {
                    var sdObject = CreateFsDriveBitLocker(generator);
                    Enqueue(sdObject, message);
                    message.CheckCancellation();
                }
            }
            catch (OperationCanceledException)
            {
                return Script.Status.Canceled;
            }
            catch (Exception e)
            {
                // An exception with this exact HResult is logged as Verbose and reported as
                // DoneWithNotes, while any other exception is logged as Error and gives
                // DoneWithIssues; either way, volumes after the failing one are not collected.
                var logType = e.HResult == -2146233087
                    ? SdCmdLog.Enums.LogType.Verbose
                    : SdCmdLog.Enums.LogType.Error;

                e.LogDatabase(this, NameSpace, logType, "Win32_EncryptableVolume");

                return logType == SdCmdLog.Enums.LogType.Error
                    ? Script.Status.DoneWithIssues
                    : Script.Status.DoneWithNotes;
            }

            return Script.Status.Done;
        }

        private FsDriveBitLockerCache CreateFsDriveBitLocker(ManagementBaseObject item)
        {
            // A missing DriveLetter becomes an empty Name, and numeric properties fall back to 0.
            // Enum.ToObject accepts any int, so a value with no matching enum member is stored as
            // its number text; for example, 7 becomes "7".
            var sdFsBitLocker = new FsDriveBitLockerCache
            {
                Name = GetStringItem(item, "DriveLetter"),
                ProtectionStatus = GetItem<FsDriveBitLocker.Enums.ProtectionStatus>(item, "ProtectionStatus").ToString(),
                EncryptionMethod = GetItem<FsDriveBitLocker.Enums.EncryptionMethod>(item, "EncryptionMethod").ToString(),
                ConvertStatus = GetItem<FsDriveBitLocker.Enums.ConvertStatus>(item, "ConversionStatus").ToString()
            };

            //protection is off, so everything else won't be useful
            if (sdFsBitLocker.ProtectionStatus != FsDriveBitLocker.Enums.ProtectionStatus.ProtectionOn.ToString())
            {
                // These are the same fallback strings the helpers below return, so unprotected
                // volumes and failed lookups are stored alike.
                sdFsBitLocker.Version = FsDriveBitLocker.Enums.Version.Unknown.ToString();
                sdFsBitLocker.LockStatus = FsDriveBitLocker.Enums.LockStatus.Unknown.ToString();
                sdFsBitLocker.IdentificationField = "None";
                sdFsBitLocker.KeyProtectors = "None Found";
                return sdFsBitLocker;
            }

            var manageObject = item as ManagementObject;
            // The WMI method calls need a ManagementObject; if the instance is not one, the four
            // method-derived fields are left unset.
            if (manageObject == null) { return sdFsBitLocker; }
            sdFsBitLocker.Version = GetUsingSingleIntMethod(manageObject, "GetVersion", FsDriveBitLocker.Enums.Version.Unknown).ToString();
            sdFsBitLocker.LockStatus = GetUsingSingleIntMethod(manageObject, "GetLockStatus", FsDriveBitLocker.Enums.LockStatus.Unknown).ToString();
            sdFsBitLocker.IdentificationField = GetIdentificationField(manageObject);
            sdFsBitLocker.KeyProtectors = GetKeyProtectors(manageObject);
            return sdFsBitLocker;
        }


        /// <summary>
        /// InvokeMethod copies the method's out value back into parms[0]. A return value other than
        /// 0, a null return or a failed conversion all yield ifError. For example, GetLockStatus
        /// returning 0 with parms[0] = 1 gives the LockStatus member whose value is 1.
        /// </summary>
        private T GetUsingSingleIntMethod<T>(ManagementObject manageObject, string methodName, T ifError)
        {
            try
            {
                object[] parms = new object[1];
                if (manageObject.InvokeMethod(methodName, parms).ToString() != "0") { return ifError; }
                return IntToEnum<T>(System.Convert.ToInt32(parms[0]));
            }
            catch (Exception) { return ifError; }
        }

        private string GetIdentificationField(ManagementObject manageObject)
        {
            const string ifError = "None";

            try
            {
                object[] parms = new object[1];
                if (manageObject.InvokeMethod("GetIdentificationField", parms).ToString() != "0") { return ifError; }
                var value = parms[0].ToString();
                return !value.IsNullOrEmpty() ? value : ifError;
            }
            catch (Exception) { return ifError; }
        }

        private string GetKeyProtectors(ManagementObject manageObject)
        {
            const string ifError = "None Found";

            try
            {
                // The first slot is passed in as 0, and the second receives the protector IDs as a
                // string array; an empty array joins to an empty string, which becomes "None
                // Found".
                object[] parms = new object[] { 0, null };
                if (manageObject.InvokeMethod("GetKeyProtectors", parms).ToString() != "0") { return ifError; }
                var protectors = parms[1] as string[];
                if (protectors == null) { return ifError; }

                var sb = new System.Text.StringBuilder();
                foreach (var p in protectors)
                    sb.AppendDelimited(p, ", ");

                var key = sb.ToString();
                return !key.IsNullOrEmpty() ? key : ifError;
            }
            catch (Exception) { return ifError; }
        }


        private string GetStringItem(ManagementBaseObject item, string index)
        {
            try { return item[index].ToString(); }
            catch (Exception) { return string.Empty; }
        }

        private int GetIntItem(ManagementBaseObject item, string index)
        {
            // Returns 0 both for a missing property and for one that cannot be converted, so
            // callers cannot tell a failed read from a real 0.
            try { return System.Convert.ToInt32(item[index]); }
            catch (Exception) { return 0; }
        }

        private T GetItem<T>(ManagementBaseObject item, string index) { return IntToEnum<T>(GetIntItem(item, index)); }


        private T IntToEnum<T>(int i)
        {
            return (T)Enum.ToObject(typeof(T), i);
        }
    }
}
