/*
 * Builds SQL that fetches basic_metadata content of one type, converted to XML.
 */
using System;
using System.Linq;

namespace Diag.Collect.Products.Win.Sep.Console.Database
{
	class BasicMetadata
	{
		public enum Type
		{
			SemSite,
			EpmpCloudEnrollmentIdArray
		}


		/// <summary>
		/// Formats in the enum name, e.g. 'SemSite'.
		/// </summary>
		internal static string GetQueryForType(Type type) =>
			string.Format("select convert(xml, convert(varbinary(max), content)) xmlschema from basic_metadata WHERE TYPE = '{0}'",
				type);
	}
}
