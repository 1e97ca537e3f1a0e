namespace Diag.Collect.Product
{
	/// <summary>
	/// Turns a detected dotted version into the version text the product shows (SdProduct.VersionStr).
	/// </summary>
	public abstract class ConvertVersion
	{
		public abstract string From(string dottedVersion);
	}
}
