/*
 * Supplies the console's service checks: UpdateVersionChecks adds the same six services, four
 * console services plus AFD and Tcpip, for every product version, for the ServicesStatus base to
 * use.
 */
using System;
using System.Collections.Generic;
using Diag.Collect.Win.Api.Service;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Sep.Console.Collect
{
    public class SepConsoleServices : ServicesStatus
    {
        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Checking Endpoint Protection Console Services";

        /// <summary>
        /// This list is static and shared by all instances; AddRange copies its references into
        /// ServiceVersionChecks on each call.
        /// </summary>
        private static readonly List<ServiceVersionCheck> _allServices = new List<ServiceVersionCheck>
        {
            new ServiceVersionCheck( "semsrv"),
            new ServiceVersionCheck( "semwebsrv"),
            new ServiceVersionCheck( "semapisrv"),
            new ServiceVersionCheck( "semlaunchsrv"),
            new ServiceVersionCheck( "AFD"),
            new ServiceVersionCheck( "Tcpip"),
        };

        protected override void UpdateVersionChecks(UserData userData, Version productVersion)
        {
            //no need for product version specific checks,
            ServiceVersionChecks.AddRange(_allServices);
        }
    }
}
