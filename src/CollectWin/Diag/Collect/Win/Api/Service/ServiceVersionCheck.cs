/*
 * Pairs a service name with the min/max product-version bounds held by VersionCheck;
 * ServicesStatus keeps only the checks whose range contains the product version.
 */
using Diag.Collect.Lib;

namespace Diag.Collect.Win.Api.Service
{
    public class ServiceVersionCheck : VersionCheck
	{
		public string Service { get; set; }

		public ServiceVersionCheck()
		{
		}

		/// <summary>
		/// Passes null for both bounds.
		/// </summary>
		public ServiceVersionCheck( string service ) : this( service, null, null )
		{
		}

		public ServiceVersionCheck( string service, string minVersion, string maxVersion ) : base( minVersion, maxVersion )
		{
			Service = service;
		}
	}
}
