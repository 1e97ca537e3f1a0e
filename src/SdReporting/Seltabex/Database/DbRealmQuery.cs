/*
 * Builds a DataTable from Realm objects whose type is chosen at runtime. CreateDataTable queries
 * every object of DbType through a generic AllFromDb closed over that type by reflection, filtered
 * by Where when it is set. It builds the columns from Columns or, when none are given, from the
 * type's public properties. For each row it resolves Joins into related objects and copies
 * property values into cells, decrypting encrypted columns when a key is supplied. The reflected
 * methods, property lists and name sets are cached per type in static concurrent dictionaries that
 * every instance shares.
 */
using Diag;
using Diag.Database;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Realms;

namespace Seltabex.Database
{
	public class DbRealmQuery : DbQuery
	{
		#region --- Properties ---
		/// <summary>
		/// Root Realm type of the query; it must derive from RealmObject, because MakeGenericMethod
		/// on AllFromDb&lt;T&gt; throws when the constraint is not met.
		/// </summary>
		public Type DbType { get; set; }
		/// <summary>
		/// Processed in list order; a join can read its key from an object resolved by an earlier
		/// join, since the lookup uses the dictionary built so far for the row.
		/// </summary>
		public List<Join> Joins { get; set; } = new List<Join>();
		#endregion

		#region --- Ctors ---
		public DbRealmQuery()
		{ }

		/// <summary>
		/// A null column list makes CreateDataTable fall back to every property of dbType.
		/// </summary>
		public DbRealmQuery(Type dbType)
			: this(dbType, (List<DbColumn>)null)
		{ }

		public DbRealmQuery(Type dbType, List<DbColumn> columns)
		{
			DbType = dbType;
			Columns = columns;
		}
		#endregion

		#region --- Methods ---
		public override DataTable CreateDataTable(IDbFile dbFile, string name)
		{
			return CreateDataTable(dbFile, null, name);
		}

		public override DataTable CreateDataTable(IDbFile dbFile, DecryptionKey decryptionKey, string name)
		{
			// The reader is disposed on return, after all values have been copied into the table.
			using (var dbReader = dbFile.GetDbReader())
				return CreateDataTable(dbReader, decryptionKey, name);
		}

		public override DataTable CreateDataTable(IDbReader dbReader, string name)
		{
			return CreateDataTable(dbReader, null, name);
		}

		public override DataTable CreateDataTable(IDbReader dbReader, DecryptionKey decryptionKey, string name)
		{
			var miForAll = GetMiForAll(DbType);
			// Keyed by PropertyName; two columns with the same PropertyName make Add throw
			// ArgumentException.
			var dicColumns = new Dictionary<string, DbColumn>();
			if (Columns != null)
				foreach (var column in Columns)
					dicColumns.Add(column.PropertyName, column);
			var rows = InvokeAllFromDb(miForAll, dbReader, Where, IsFiltered);
			var dt = CreateDataTable(DbType, name);
			foreach (var row in rows)
			{
				// Maps each Realm type to its object for this row: the root object plus every join
				// that resolved.
				var dbObjects = CreateDbObjects(dbReader, row);
				var dr = dt.NewRow();
				var i = 0;
				foreach (DataColumn dc in dt.Columns)
				{
					// Every column carries a PI entry naming its owning type; when that type's
					// join did not resolve, the cell keeps its default DBNull.
					var pi = dc.ExtendedProperties["PI"] as PiExtendedProperty;
					if (dbObjects.TryGetValue(pi.Type, out var dbObject))
					{
						var propertyType = pi.PropertyInfo.PropertyType;
						if (propertyType.IsGenericType && propertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
						{
							var nullableValue = pi.PropertyInfo.GetValue(dbObject);
							dr[i] = nullableValue ?? DBNull.Value;
						}
						else
						{
							dr[i] = pi.PropertyInfo.GetValue(dbObject);
						}
					}

					// Decryption runs on the string form of the copied value; a DBNull cell turns
					// into an empty string first.
					if (dicColumns.TryGetValue(dc.ColumnName, out var c))
						if (c.IsEncrypted && decryptionKey != null)
							dr[i] = decryptionKey.Decrypt(dr[i].ToString());
					// Keeps the cell index in step with the column being filled.
					++i;
				}
				dt.Rows.Add(dr);
			}
			return dt;
		}

		protected DataTable CreateDataTable(Type dbType, string name)
		{
			var piDbObjects = GetPiDbObjects(dbType);
			var dt = new DataTable(name);
			// A null or empty Columns list selects all properties of dbType.
			if ((Columns?.Count ?? 0) > 0)
				CreateFromColumns(dbType, dt);
			else
				CreateFromType(dbType, dt);
			return dt;
		}

		private void CreateFromColumns(Type dbType, DataTable dt)
		{
			foreach (var column in Columns)
			{
				// A column's own DbType points at a joined type; null means the root type.
				var tempDbType = column.DbType ?? dbType;
				var piDbObjects = GetPiDbObjects(tempDbType);
				// Only the second underscore segment names the property, while the DataColumn
				// keeps the full name: "Order_Total" looks up Total, and "a_b_c" looks up b.
				var propertyName = column.PropertyName.Contains("_") ? column.PropertyName.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries)[1] : column.PropertyName;
				var pi = piDbObjects.Find(p => p.Name == propertyName);
				// A property missing from the type silently leaves this column out of the table.
				if (pi == null) continue;
				DataColumn dc = null;
				var propertyType = pi.PropertyType;
				// DataColumn does not accept Nullable<T>, so the underlying type is used instead.
				if (propertyType.IsGenericType && propertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
				{
					var underlyingType = Nullable.GetUnderlyingType(propertyType);
					if (underlyingType != null)
					{
						dc = new DataColumn(column.PropertyName, underlyingType);
					}
				}
				else
				{
					dc = new DataColumn(column.PropertyName, propertyType);
				}
				if (dc != null)
				{
					dt.Columns.Add(dc);
					DataColumnExtendedParameter.SetHeader(dc, column.Header);
					DataColumnExtendedParameter.SetDbColumn(dc, column);
					// Records the owning type, which the row loop uses to choose the object to
					// read.
					dc.ExtendedProperties.Add("PI", new PiExtendedProperty(tempDbType, pi));
				}
			}
		}

		private void CreateFromType(Type dbType, DataTable dt)
		{
			foreach (var pi in GetPiDbObjects(dbType))
			{
				var dc = dt.Columns.Add(pi.Name, Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType);
				DataColumnExtendedParameter.SetHeader(dc, pi.Name);
				dc.ExtendedProperties.Add("PI", new PiExtendedProperty(dbType, pi));
			}
		}

		protected Dictionary<Type, object> CreateDbObjects(IDbReader dbReader, object dbObject)
		{
			var dic = new Dictionary<Type, object>();
			// Adding a join whose Type is already present, including DbType, makes Add throw.
			dic.Add(DbType, dbObject);
			foreach (var join in Joins)
			{
				// Joins that find nothing are left out, so their columns stay DBNull.
				object dbObject2 = join.IsPrimaryKey ? GetUsingPrimaryKey(dbReader, join, dic) : GetUsingWith(dbReader, join, dic);
				if (dbObject2 != null)
					dic.Add(join.Type, dbObject2);
			}
			return dic;
		}

		private object GetUsingPrimaryKey(IDbReader dbReader, Join dbJoin, Dictionary<Type, object> dicDbObjects)
		{
			var key = GetDbObjectValue(dicDbObjects, dbJoin);
			if (key == null)
				return null;
			// Called through reflection, so a key that is neither string nor long surfaces as a
			// TargetInvocationException.
			return GetMiForFind(dbJoin.Type).Invoke(null, new object[] { dbReader, key });
		}

		private object GetUsingWith(IDbReader dbReader, Join dbJoin, Dictionary<Type, object> dbObjects)
		{
			var key = GetDbObjectValue(dbObjects, dbJoin);
			if (key == null)
				return null;

			// Builds "PropertyName == value" Realm filter text and keeps only the first match, or
			// null when none matches.
			var filter = dbJoin.CreateFilter(key);
			var rows = InvokeAllFromDb(GetMiForAll(dbJoin.Type), dbReader, filter, true);
			foreach (var row in rows)
				return row;
			return null;
		}

		private object GetDbObjectValue(Dictionary<Type, object> dbObjects, Join dbJoin)
		{
			// Any missing piece (property, source object or value) yields null, which skips the
			// join.
			var pis = GetPiDbObjects(dbJoin.WithType);
			if (pis == null)
				return null;
			var pi = pis.Find(p => p.Name == dbJoin.WithPropertyName);
			if (pi == null)
				return null;
			if (!dbObjects.TryGetValue(dbJoin.WithType, out var dbObject))
				return null;
			var value = pi.GetValue(dbObject);
			if (value != null)
				return value;
			return null;
		}

		private static readonly object _lock = new object();
		private static readonly ConcurrentDictionary<Type, MethodInfo> _miAllFromDbs = new ConcurrentDictionary<Type, MethodInfo>();
		private static readonly ConcurrentDictionary<Type, MethodInfo> _miFindFromDbs = new ConcurrentDictionary<Type, MethodInfo>();
		private static readonly ConcurrentDictionary<Type, List<PropertyInfo>> _piDbObjects = new ConcurrentDictionary<Type, List<PropertyInfo>>();
		private static readonly ConcurrentDictionary<Type, HashSet<string>> _realmPropertyNames = new ConcurrentDictionary<Type, HashSet<string>>();

		/// <summary>
		/// The open generic method is found once under a double-checked lock; closed versions are
		/// cached per type, and when TryAdd races, the first stored one is kept.
		/// </summary>
		private static MethodInfo _miAllFromDb;
		internal static MethodInfo GetMiForAll(Type type)
		{
			if (_miAllFromDbs.TryGetValue(type, out var mi))
				return mi;
			if (_miAllFromDb == null)
			{
				lock (_lock)
				{
					// The lookup goes by name, so renaming AllFromDb makes it return null.
					if (_miAllFromDb == null)
						_miAllFromDb = typeof(DbRealmQuery).GetMethod("AllFromDb", BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod);
				}
			}
			mi = _miAllFromDb?.MakeGenericMethod(type);
			_miAllFromDbs.TryAdd(type, mi);
			return mi;
		}

		private static MethodInfo _miFindFromDb;
		internal static MethodInfo GetMiForFind(Type type)
		{
			if (_miFindFromDbs.TryGetValue(type, out var mi))
				return mi;
			if (_miFindFromDb == null)
			{
				lock (_lock)
				{
					// The lookup goes by name, so renaming FindFromDb makes it return null.
					if (_miFindFromDb == null)
						_miFindFromDb = typeof(DbRealmQuery).GetMethod("FindFromDb", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.InvokeMethod);
				}
			}
			mi = _miFindFromDb?.MakeGenericMethod(type);
			_miFindFromDbs.TryAdd(type, mi);
			return mi;
		}

		internal static List<PropertyInfo> GetPiDbObjects(Type type)
		{
			if (_piDbObjects.TryGetValue(type, out var piDbObjects))
				return piDbObjects;
			piDbObjects = type.GetProperties().ToList();
			_piDbObjects.TryAdd(type, piDbObjects);
			return piDbObjects;
		}

		internal static HashSet<string> GetRealmPropertyNames(Type type)
		{
			if (_realmPropertyNames.TryGetValue(type, out var realmPropertyNames))
				return realmPropertyNames;
			// Ordinal comparison makes the allowed names case-sensitive.
			realmPropertyNames = new HashSet<string>(StringComparer.Ordinal);
			foreach (var pi in GetPiDbObjects(type))
				realmPropertyNames.Add(pi.Name);
			_realmPropertyNames.TryAdd(type, realmPropertyNames);
			return realmPropertyNames;
		}

		protected static IQueryable InvokeAllFromDb(MethodInfo mi, IDbReader dbReader, string where, bool isWhereFilter)
		{
			try
			{
				return (IQueryable)mi.Invoke(null, new object[] { dbReader, where, isWhereFilter });
			}
			catch (TargetInvocationException ex) when (ex.InnerException is not null)
			{
				// Rethrows the inner exception with its original stack; the following throw is
				// never reached and only lets the method end without returning.
				ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// An empty where returns every object; with isWhereFilter the string goes straight to
		/// Realm's Filter; otherwise it is a legacy lambda translated into parameterised query text
		/// that is checked against T's property names.
		/// </summary>
		private static IQueryable AllFromDb<T>(IDbReader dbReader, string where, bool isWhereFilter) where T : RealmObject
		{
			if (where.IsNullOrEmpty())
				return dbReader.All<T>();
			if (isWhereFilter)
				return Realms.CollectionExtensions.Filter<T>(dbReader.All<T>(), where);
			// Non-Filter path expectation: "p => predicate"
			RqlPredicate predicate;
			try
			{
				predicate = LegacyWhereRql.Translate(where, GetRealmPropertyNames(typeof(T)));
			}
			catch (LegacyWhereException ex)
			{
				// A rejected clause is logged and rethrown, so the table is never built from an
				// untranslated filter.
				LogFile.Current.WriteAlways(ex, "Rejected legacy Where clause for " + typeof(T).FullName);
				throw;
			}
			LogFile.Current.Write("Translated legacy Where for " + typeof(T).Name + ": [" + where + "] -> [" + predicate.InlineText + "]");
			return Realms.CollectionExtensions.Filter<T>(dbReader.All<T>(), predicate.Text, predicate.Arguments);
		}

		private static T FindFromDb<T>(IDbReader dbReader, object primaryKey) where T : RealmObject
		{
			// A boxed int such as 5 falls through to the ArgumentException; null keys never reach
			// this method because GetUsingPrimaryKey returns early.
			var type = primaryKey.GetType();
			if (type == typeof(string))
				return dbReader.Find<T>((string)primaryKey);
			if (type == typeof(long))
				return dbReader.Find<T>((long)primaryKey);
			throw new ArgumentException("primaryKey is an unknown type for Find: " + type.Name);
		}
		#endregion
	}
}
