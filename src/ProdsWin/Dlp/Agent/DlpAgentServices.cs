/*
 * Chooses which Windows services to check for the DLP Agent, based on the product version passed
 * to UpdateVersionChecks. The override fills ServiceVersionChecks with four base services plus one
 * of two version-dependent sets. What is done with that list is left to the inherited
 * ServicesStatus logic.
 */
using System.Collections.Generic;
using Diag.Collect.Win.Api.Service;
using Diag.Database;
using Diag.Lib;
using JetBrains.Annotations;

namespace Diag.Collect.Products.Win.Dlp.Agent
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class DlpAgentServices : ServicesStatus
    {
        /// <summary>
        /// These static lists are shared by every instance, and AddRange copies their references,
        /// so the same ServiceVersionCheck objects are reused each time the checks are built.
        /// </summary>
        private static List<ServiceVersionCheck> _baseServices = new List<ServiceVersionCheck>
                                                                 {
                                                                     new ServiceVersionCheck("vfsmfd"),
                                                                     new ServiceVersionCheck("vrtam"),
                                                                     new ServiceVersionCheck("edpa"),
                                                                     new ServiceVersionCheck("WDP")
                                                                 };

        private static List<ServiceVersionCheck> _145PlusServices = new List<ServiceVersionCheck>
                                                                     {
                                                                         new ServiceVersionCheck("vnwcd")
                                                                     };

        private static List<ServiceVersionCheck> _14LessServices = new List<ServiceVersionCheck>
                                                                   {
                                                                       new ServiceVersionCheck("tdifd"),
                                                                       new ServiceVersionCheck("SFsCtrx")
                                                                   };

        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Checking DLP Agent Services";

        protected override void UpdateVersionChecks(UserData userData, System.Version productVersion)
        {
            ServiceVersionChecks.AddRange(_baseServices);

            ServiceVersionChecks.AddRange(productVersion.CompareTo(new System.Version("14.5")) < 0
                                              ? _14LessServices
                                              : _145PlusServices);
        }
    }
}
