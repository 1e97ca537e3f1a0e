/*
 * Defines the service status check titled for DalreLin services; its namespace comes from a new
 * ObjectName, and each version-check update adds the same single service name whatever the user
 * data or product version.
 */
using Diag.Collect.Win.Api.Service;
using System;

namespace Diag.Collect.Products.Shared.DalreLin
{
    public class DalreLinServices : ServicesStatus
    {
        public override string NameSpace
        {
            get
            {
                return new Diag.Lib.ObjectName().Namespace;
            }
        }
        protected override string InitialTitle
        {
            get { return "Checking DalreLin Services"; }
        }
        protected override void UpdateVersionChecks(UserData userData, Version productVersion)
        {
            ServiceVersionChecks.Add(new ServiceVersionCheck("AdobeARMservice"));
        }
    }
}
