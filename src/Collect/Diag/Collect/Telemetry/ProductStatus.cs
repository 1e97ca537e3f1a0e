/*
 * Defines the product-status telemetry record, a JSON list wrapper for those records at version 0,
 * and the ProductStatusPings singleton that DetectService fills and sends.
 */
using Diag.Telemetry;
using System.Collections;
using System.Collections.Generic;

namespace Diag.Collect.Telemetry
{
	public class ProductStatus : ProductReporting, IProductStatus
	{
		public ProductStatus() {}
	}

	public class ProductStatusList : JsonPingVersion, IJsonList<ProductStatus>
	{
		public override int CurrentJsonVersion => 0;
		public List<ProductStatus> List { get; set; }
		/// Returns the enumerator for the list.
		public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
	}

	public class ProductStatusPings : JsonListPingSingleton<ProductStatusPings, ProductStatusList, ProductStatus> {	}
}
