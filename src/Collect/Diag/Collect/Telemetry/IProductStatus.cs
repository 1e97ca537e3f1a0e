using Diag.Telemetry;

namespace Diag.Collect.Telemetry
{
	/// <summary>
	/// A product status row of the ProductStatusPings telemetry.
	/// </summary>
	public interface IProductStatus : IProductReporting
	{
	}
}
