namespace Diag.Collect.Product
{
	/// <summary>
	/// How one product of the detection script is found on this machine; subclasses (registry
	/// value, service, plugin …) do the looking.
	/// </summary>
	public abstract class DetectBy
	{
		/// <summary>
		/// Detected is true when the product is present; Version is its dotted version, or null.
		/// </summary>
		public abstract (bool Detected, string Version) IsDetected(UserData userData);
	}
}
