using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Diag.Database;

namespace Diag.Collect.Lib
{
	/// <summary>
	/// Reflection helpers that map streamed SQL rows onto database cache types.
	/// </summary>
	public static class DbTypeExtensions
	{
		/// <summary>
		/// A public static parameterless method that makes one empty row object for the model dbType:
		/// its cache class (SdPipe gives new SdPipeCache(), whose Create makes the model), or dbType itself
		/// when it is a cache. Its ReturnType is the type whose properties the row fills.
		/// </summary>
		public static MethodInfo GetMethodInfoForCreate(this Type dbType)
		{
			var cacheType = typeof(IRealmObjectCache).IsAssignableFrom(dbType) ? dbType : dbType.Assembly.GetType(dbType.FullName + "Cache", true);
			return typeof(Activator).GetMethod(nameof(Activator.CreateInstance), Type.EmptyTypes).MakeGenericMethod(cacheType);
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
