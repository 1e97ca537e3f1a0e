/*
 * Collects every Windows service and driver in parallel, turns each into database records through
 * Service.Create and enqueues them. An error on one service is logged with that service's name and
 * does not stop the others. The returned Status tells apart a finished run, a cancelled one, and a
 * failure in listing or walking the services.
 */
using Diag.Collect.Os.FileSystem;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using static Diag.SdOs;
using Diag.Script;
using System;
using System.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;
using File = Diag.Collect.Os.FileSystem.File;
namespace Diag.Collect.Win.Api.Service
{
    public class Services : DbWriteCmd
    {
        protected override string InitialTitle => "Collecting Services";
        public override string NameSpace { get => new ObjectName().Namespace; }

        /// <summary>
        /// The same File instance goes to every Service built in the parallel loop, so it is used
        /// from several threads at once.
        /// </summary>
        private readonly File _file;

        public Services()
        {
            _file = new File(this);
        }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            return new CmdResult(Collect(message, userData.DbConfig.PlatformId), null);
        }


        private Status Collect(Message message, Diag.SdOs.PlatformId platformId)
        {
            // With this token, Parallel.ForEach throws OperationCanceledException once
            // cancellation is requested, and the outer catch maps that to Canceled.
            var parallelOptions = new ParallelOptions
            {
                CancellationToken = message.CancellationToken
            };

            var objectName = new ObjectName();

            try
            {
                // The service list is read once, before any work is scheduled, so services that
                // appear during the run are not collected.
                Parallel.ForEach(GetServicesAndDrivers(), parallelOptions, (service) =>
                {
                    try
                    {
                        var serviceRealmObjects = new Service(_file, service).Create(platformId);

                        foreach (var realmObject in serviceRealmObjects)
                        {
                            Enqueue(realmObject, message);
                        }
                    }
                    catch (System.OperationCanceledException)
                    {
                        //ignore 
                    }
                    catch (Exception ex)
                    {
                        ex.LogDatabase(this, objectName, SdCmdLog.Enums.LogType.Error, "service: " + service.ServiceName);
                    }

                });

                // Ok is returned even when some services only logged errors.
                return Status.Ok;
            }
            catch (System.OperationCanceledException)
            {
                return Status.Canceled;
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this, objectName);
            }

            // Reached only when listing or walking the services threw.
            return Status.ExceptionThrown;
        }


        /// <summary>
        /// GetServices returns non-driver services and GetDevices returns kernel and file-system
        /// drivers. They are concatenated with services first, and ServicesStatus reuses this list.
        /// </summary>
        internal static ServiceController[] GetServicesAndDrivers()
        {
            var serviceDescriptorsServices = ServiceController.GetServices();
            var serviceDescriptorsDrivers = ServiceController.GetDevices();

            var serviceDescriptors = serviceDescriptorsServices.Concat(serviceDescriptorsDrivers).ToArray();

            return serviceDescriptors;
        }


    }
}
