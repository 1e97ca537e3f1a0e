// Missing piece: the column factory of the log parsers' tables. Each column carries its DbColumn
// (header and visibility) the way the database tables' columns do.
using System;
using System.Data;
using Diag.Database;

namespace Diag.Lib
{
    public static class SdDataColumn
    {
        public static DataColumn Create(Type type, string name, bool isVisible)
        {
            return Create(type, name, name, isVisible);
        }

        public static DataColumn Create(Type type, string name, string header, bool isVisible)
        {
            return new DataColumn(name, type).SetDbColumn(new DbColumn(name, header, type, isVisible));
        }
    }
}
