/*
 * Checks, for each of two fixed service names, whether its NT SERVICE account holds the 'Log on as
 * a service' LSA right and lacks the 'Deny logon as a service' right. Both rights are read from
 * WinLsaRightUser rows in the collected database. OnExecute opens one reader and hands it to
 * AddFactCheck once per service. Each call adds a nested check with two pass/fail children and one
 * informational child about service restriction. Each service's status is aggregated from its
 * children, and the fact's status and sentence are aggregated from the per-service checks.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Database.Models.Win;
using System.Security.Permissions;
using System.Linq;
using System.Security.Principal;
using Realms;
using Enums = Diag.Database.Models.DalreLin.SdFact.Enums;

namespace Diag.Facts.Sep.Console
{
    /// <summary>
    /// The service access rights fact creator.
    /// </summary>
    public class AclFact : FactCreator
    {
        /// <summary>
        /// The order of this list sets the order of the per-service checks in the report, and each
        /// name is turned into an NT SERVICE account before lookup.
        /// </summary>
        static readonly List<string> _services = new List<string> { "semsrv", "semwebsrv" };
        static readonly string _impact = "Determine if certain Alvovio Endpoint Protection Manager services have the needed accounts in their access control lists";
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>The Id.</value>
        public override string Id => "AclFact";

        protected override string NoDataTitle => $"Unable to determine the {ProductTitle} Acl state";

        protected override FactStatus OnExecute(ISdFile sdFile, SdFactCache sdFact)
        {
            sdFact.Impact = _impact;
            // One reader serves every service check and stays open until the status and sentence
            // have been set.
            using (var dbReader = sdFile.DbFile.GetDbReader())
            {
                foreach (var service in _services)
                {
                    AddFactCheck(sdFact, dbReader, service);
                }
                // The status must be read only after all service checks are added, because it is
                // derived from them; any result other than Ok or ErrorNoData gives the negative
                // sentence.
                sdFact.Status = sdFact.GetStatusOfSdFactChecks();
                switch (sdFact.Status)
                {
                    case Enums.Status.Ok:
                        sdFact.Fact = $"The {ProductTitle} services have the correct rights";
                        break;
                    case Enums.Status.ErrorNoData:
                        sdFact.Fact = NoDataTitle;
                        break;
                    default:
                        sdFact.Fact = $"The {ProductTitle} services do not have the correct rights";
                        break;
                }
            }
            // The outcome travels in sdFact, so this returns Ok even when the rights checks fail.
            return FactStatus.Ok();
        }

        private void AddFactCheck(SdFactCache sdFact, IDbReader dbReader, string service)
        {
            var sdFactCheck = new SdFactCheckCache();
            // Builds the virtual service account name: 'semsrv' becomes NT SERVICE\semsrv, which
            // must equal the User field of a right row exactly.
            var serviceUnc = @"NT SERVICE\" + service;
            var isServiceLogon = IsPresent(dbReader, "ServiceLogon", serviceUnc);
            var status = isServiceLogon ? Enums.Status.Ok : Enums.Status.Error;
            var found = isServiceLogon ? "has" : "does not have";
            sdFactCheck.SdFactChecks.Add(new SdFactCheckCache(status, $"The '{service}' service {found} the 'Log on as a service' right."));

            // The logic is inverted here: finding the account under the deny right is the failing
            // case, and not finding it passes.
            var isDenyServiceLogon = IsPresent(dbReader, "DenyServiceLogon", serviceUnc);
            status = isDenyServiceLogon ? Enums.Status.Error : Enums.Status.Ok;
            found = isDenyServiceLogon ? "has" : "does not have";
            sdFactCheck.SdFactChecks.Add(new SdFactCheckCache(status, $"The '{service}' service {found} the 'Deny logon as a service' right."));

            // Null means the computer name was not recorded or the permission call threw; that
            // only changes the wording, because this child is always Information.
            var isRestricted = IsServiceUnrestricted(dbReader, service);
            var optionalAccounts = $"Unable to determine if service '{service} is restricted";
            if (isRestricted != null)
            {
                optionalAccounts = isRestricted == true ? $"The service '{service} is unrestricted" : $"The service '{service} is restricted";
            }
            sdFactCheck.SdFactChecks.Add(new SdFactCheckCache(Enums.Status.Information, $"{optionalAccounts}"));

            // Only the two pass/fail children above can move this status, since the third child is
            // informational.
            sdFactCheck.Status = sdFactCheck.GetStatusOfSdFactChecks();
            sdFactCheck.Fact = sdFactCheck.Status == Enums.Status.Ok ? $"The service '{service}' has the required permissions" : $"The service '{service}' does not have the required permissions";
            sdFact.SdFactChecks.Add(sdFactCheck);
        }

        private bool IsPresent(IDbReader dbReader, string name, string user)
        {
            try
            {
                // Narrows the rows to one right name, then takes the first whose User matches; if
                // the lookup throws, the error is logged and the right counts as absent, which
                // passes the deny check and fails the logon check.
                var winLsaRightUser = dbReader.All<WinLsaRightUser>().Filter("Name == $0", name).FirstOrDefault(p => p.User == user);
                return winLsaRightUser != null;
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                return false;
            }
        }

        private bool? IsServiceUnrestricted(IDbReader dbReader, string service)
        {
            try
            {
                // Uses the computer name recorded in the data, not the machine running the report,
                // so the permission names the machine the data came from.
                var computerNameVar = dbReader.Find<SdVar>("MsftOs.ComputerName");
                if (computerNameVar == null)
                    return null;

                // The answer is whatever IsUnrestricted reports for a Browse permission on that
                // machine and service.
                return new ServiceControllerPermission(ServiceControllerPermissionAccess.Browse, computerNameVar.Value, service).IsUnrestricted();
            }
            catch (Exception e)
            {
                LogFile.Current.Write(e);
                return null;
            }
        }
    }
}
