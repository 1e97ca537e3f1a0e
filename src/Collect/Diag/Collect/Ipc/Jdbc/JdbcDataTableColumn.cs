/*
 * Describes one result column from the client: a name plus a type code. It builds the matching
 * DataColumn by looking the code up in a fixed map of CLR types.
 */
using System.CodeDom;
using System.Collections.Generic;
using System.Data;

namespace Diag.Collect.Ipc.Jdbc
{
    public class JdbcDataTableColumn
    {
        #region Fields

        public string Name;
        public DataType Type;
        public string TypeUnknown;

        #endregion

        #region Data Types

        /// <summary>
        /// Member order fixes the numeric values, from Unknown = 0 through String = 11.
        /// </summary>
        public enum DataType//match up with Java enum
        {
            Unknown,
            Binary,
            Byte,
            DateTime,
            Decimal,
            Double,
            Float,
            Int16,
            Int32,
            Int64,
            Single,
            String
        }

        /// <summary>
        /// Unknown and String both map to string, and Float and Single both map to float
        /// (System.Single).
        /// </summary>
        private static readonly Dictionary<DataType, System.Type> _Map = new Dictionary<DataType, System.Type>
        {
            {DataType.Unknown, typeof(string)},
            {DataType.Binary, typeof(byte[])},
            {DataType.Byte, typeof(byte)},
            {DataType.DateTime, typeof(System.DateTime)},
            {DataType.Decimal, typeof(decimal)},
            {DataType.Double, typeof(double)},
            {DataType.Float, typeof(float)},
            {DataType.Int16, typeof(short)},
            {DataType.Int32, typeof(int)},
            {DataType.Int64, typeof(long)},
            {DataType.Single, typeof(float)},
            {DataType.String, typeof(string)},
        };

        #endregion

        internal DataColumn Create()
        {
            return new DataColumn(Name, GetColumnType());
        }

        private System.Type GetColumnType()
        {
            // A code missing from the map, such as an out-of-range number cast to the enum, also
            // falls back to string.
            return _Map.TryGetValue(Type, out var type)
                ? type
                : typeof(string);
        }
    }
}
