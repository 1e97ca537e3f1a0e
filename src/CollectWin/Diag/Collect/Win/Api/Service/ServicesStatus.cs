/*
 * Checks the Windows services expected for the installed product version. OnExecute reads the
 * version from the realm and calls the UpdateVersionChecks hook. It then keeps the
 * ServiceVersionChecks whose range includes that version and makes one ServicesStatusCheck per
 * kept service. Add then looks each service up among the installed services and drivers and
 * enqueues one SdServiceStatusCache per check, rated Ok, Information or ErrorHigh. When no product
 * version is found, nothing is recorded and Ok is returned.
 */
using Diag.Collect.Lib;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Document;
using Diag.Lib;
using Diag.Script;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using static Diag.Collect.Win.Api.Service.Lib;
using Status = Diag.Document.Status;

namespace Diag.Collect.Win.Api.Service
{
    using Script = Diag.Script;
    public class ServicesStatus : DbWriteCmd
    {
        public override Diag.Script.Unique Unique => Diag.Script.Unique.Object;
        /// <summary>
        /// Chooses VersionCheck.ToRuVersion instead of the Version constructor for parsing the
        /// product version.
        /// </summary>
        public virtual bool IsRuVersion { get; set; }

        public List<ServiceVersionCheck> ServiceVersionChecks { get; set; } = new List<ServiceVersionCheck>();
        public override string NameSpace { get => new ObjectName().Namespace; }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            var productVersion = GetSdProductVersion(userData);

            if (productVersion.IsNullOrEmpty())
            {
                return CmdResult.Ok();
            }
            var version = IsRuVersion ? VersionCheck.ToRuVersion(productVersion) : new Version(productVersion);

            // Runs before filtering, so an override can add or change ServiceVersionChecks for
            // this version.
            UpdateVersionChecks(userData, version);
            var versionChecks = GetVersionChecks(version);
            var servicesStatusChecks = CreateServicesStatusChecks(versionChecks);

            var result = Add(servicesStatusChecks, userData, message);

            return result;
        }


        protected virtual void UpdateVersionChecks(UserData userData, Version productVersion)
        {

        }



        /// <summary>
        /// A check is kept when IsValidVersion accepts the version; with both bounds null, as the
        /// one-argument ServiceVersionCheck constructor sets them, the result depends on
        /// VersionCheck.
        /// </summary>
        protected List<ServiceVersionCheck> GetVersionChecks(Version productVersion)
        {
            var versionChecks = new List<ServiceVersionCheck>();

            foreach (var vc in ServiceVersionChecks)
            {
                if (vc.IsValidVersion(productVersion))
                {
                    versionChecks.Add(vc);
                }
            }

            return versionChecks;
        }

        private List<ServicesStatusCheck> CreateServicesStatusChecks(List<ServiceVersionCheck> versionChecks)
        {
            var serviceChecks = new List<ServicesStatusCheck>();

            foreach (var vc in versionChecks)
            {
                // Only the name is carried over, so each check gets the defaults
                // IsInstallationOptional false and IsErrorIfNotRunning true. On this path a
                // missing service is always rated ErrorHigh.
                serviceChecks.Add(new ServicesStatusCheck(vc.Service));
            }

            return serviceChecks;
        }

        protected string GetSdProductVersion(UserData userData)
        {
            using (var realm = userData.DbConfig.GetRealm())
            {
                // The product is looked up by its short-name key. The realm is disposed after the
                // read, and a missing product yields null.
                var product = realm.Find<SdProduct>(ProductShortName.ToString());
                return product?.VersionDotted;
            }
        }

        protected CmdResult Add(List<ServicesStatusCheck> serviceChecks, UserData userData, Message message)
        {
            try
            {
                // The service list is read once. Each check matches the first service whose name
                // is equal ignoring case.
                var services = Services.GetServicesAndDrivers();

                foreach (var serviceCheck in serviceChecks)
                {
                    // Cancellation throws here and returns Canceled, but results already enqueued
                    // stay queued.
                    message.CheckCancellation();

                    var service = services.FirstOrDefault(p => p.ServiceName.Equals(serviceCheck.ServiceName, StringComparison.InvariantCultureIgnoreCase));
                    var result = service == null ? NotInstalled(serviceCheck) : Installed(serviceCheck, service);

                    Enqueue(result);
                }
                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, NameSpace, SdCmdLog.Enums.LogType.Exception);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        private SdServiceStatusCache NotInstalled(ServicesStatusCheck servicesStatusCheck)
        {
            // A missing optional service is only Information, while a missing required service is
            // ErrorHigh, as ServicesFinding rates it.
            var status = servicesStatusCheck.IsInstallationOptional ? Status.Information : Status.ErrorHigh;

            // With no controller to read from, the display name falls back to the service name and
            // every type or state field is Unknown.
            return new SdServiceStatusCache
            {
                IsInstalled = false,
                ProductShortNameStr = ProductShortName.ToString(),
                ServiceName = servicesStatusCheck.ServiceName,
                DisplayName = servicesStatusCheck.ServiceName,
                ServiceTypeStr = SdServiceStatus.Enums.ServiceType.Unknown.ToString(),
                StartModeStr = SdServiceStatus.Enums.StartModeType.Unknown.ToString(),
                ServiceStatusStr = SdServiceStatus.Enums.ServiceStatusType.Unknown.ToString(),
                FindingStatusStr = status.ToString(),
                FindingStatusI = (int)status
            };
        }

        private SdServiceStatusCache Installed(ServicesStatusCheck servicesStatusCheck, ServiceController service)
        {
            // GetExitCode returns 0 when the process status cannot be read, and GetStatus treats 0
            // as a clean exit.
            var exitCode = GetExitCode(service);
            var isRunning = GetIsRunning(service);
            bool isExitCodeOk;
            var finding = GetStatus(servicesStatusCheck, service, exitCode, isRunning, out isExitCodeOk);

            var cache = new SdServiceStatusCache
            {
                IsInstalled = true,

                IsRunning = isRunning,
                ProductShortNameStr = ProductShortName.ToString(),
                ServiceName = service.ServiceName,
                DisplayName = service.DisplayName,
                ServiceTypeStr = ((SdServiceStatus.Enums.ServiceType)service.ServiceType).ToString(),
                StartModeStr = GetStartType(service),
                ServiceStatusStr = ((SdServiceStatus.Enums.ServiceStatusType)service.Status).ToString(),
                ExitCode = exitCode,
                IsExitCodeOk = isExitCodeOk,
                FindingStatusStr = finding.ToString(),
                FindingStatusI = (int)finding,
            };

            return cache;
        }

        private string GetStartType(ServiceController service)
        {
            try
            {
                // Reading StartType can throw, so Unknown is recorded instead.
                return ((SdServiceStatus.Enums.StartModeType)service.StartType).ToString();
            }
            catch (Exception)
            {
                return SdServiceStatus.Enums.StartModeType.Unknown.ToString();
            }
        }

        private int GetExitCode(ServiceController service)
        {
            try
            {
                return (int)GetProcessStatus(service).dwWin32ExitCode;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private bool GetIsRunning(ServiceController service)
        {
            return service.Status == ServiceControllerStatus.Running;
        }

        private ServiceStartMode? GetStartMode(ServiceController service)
        {
            try
            {
                return service.StartType;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A running service with exit code 0 is Ok. Otherwise, Manual or Boot start, or Disabled
        /// start when the check allows not running, is Ok if the exit code is in OkOrNeverRun, the
        /// static list rather than the check's AcceptableErrorCodes. Any other case is ErrorHigh.
        /// For example, a stopped Manual service with code 0 is Ok, but a stopped Automatic one is
        /// ErrorHigh whatever its code, as is an unreadable start mode (null).
        /// </summary>
        private Status GetStatus(ServicesStatusCheck servicesStatusCheck, ServiceController service, int exitCode, bool isRunning, out bool isExitCodeOk)
        {
            var startMode = GetStartMode(service);
            if (isRunning && exitCode == 0)
            {
                isExitCodeOk = true;
                return Status.Ok;
            }
            else if (startMode == ServiceStartMode.Manual || startMode == ServiceStartMode.Boot)
            {
                isExitCodeOk = ServicesStatusCheck.OkOrNeverRun.Contains(exitCode);
                if (isExitCodeOk)
                {
                    return Status.Ok;
                }
            }
            else if (startMode == ServiceStartMode.Disabled && !servicesStatusCheck.IsErrorIfNotRunning)
            {
                isExitCodeOk = ServicesStatusCheck.OkOrNeverRun.Contains(exitCode);
                if (isExitCodeOk)
                {
                    return Status.Ok;
                }
            }

            // Also reached when a Manual, Boot or allowed Disabled service has an exit code
            // outside OkOrNeverRun.
            isExitCodeOk = false;

            return Status.ErrorHigh;
        }
    }
}
