using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Diag.Collect.Lib
{
	/// <summary>
	/// Reflection helpers that map streamed SQL rows onto database cache types.
	/// </summary>
	public static class DbTypeExtensions
	{
		/// <summary>
		/// The type's public static parameterless Create method (for example SdPipe.Create), which
		/// makes one empty row object.
		/// </summary>
		public static MethodInfo GetMethodInfoForCreate(this Type dbType)
		{
			var createMi = dbType.GetMethod("Create", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
			if (createMi == null)
			{
				throw new InvalidOperationException($"{dbType.FullName} has no public static Create()");
			}
			return createMi;
		}

		/// <summary>
		/// The property whose name equals the column name, ignoring case; null when none does.
		/// </summary>
		public static PropertyInfo FindPropertyInfo(this DataColumn dataColumn, List<PropertyInfo> propertyInfos)
		{
			return propertyInfos.Find(p => string.Equals(p.Name, dataColumn.ColumnName, StringComparison.OrdinalIgnoreCase));
		}
	}
}
