/*
 * Text subclasses whose value comes from the database. TextDb finds one record of DbType by id
 * through a find method obtained by reflection. TextDbFromFirst takes the first record of
 * DbClassType from an all-records query. Both then read the property named DbProperty and return
 * its string form. A missing method, record or property gives null, which Text.GetValue caches as
 * empty text.
 */
using Seltabex.Database;
using System;
using System.Linq;
using Diag.Database;
using Diag.Lib;
using Diag.Database.Models.DalreLin;

namespace Diag.Document {
    public class TextDb : Text {
        public enum IdStrHandleType { Id, Sha256};

        public IdStrHandleType IdStrType { get; set; }
        public string DbIdStr { get; set; }
        public long DbIdLong { get; set; }

        public Type DbType { get; set; }
        public string DbProperty { get; set; }

        protected override object ProcessRawText(ISdFile sdFile, IDbReader dbReader) {
            var mi = DbRealmQuery.GetMiForFind(DbType);

            if(mi == null)
                return null;

            object result;

            // A non-empty string id takes precedence, and DbIdLong is used only when DbIdStr is
            // empty.
            if(DbIdStr.IsNullOrEmpty()) {
                result = mi.Invoke(null, new object[] { dbReader, DbIdLong });
            } else {
                // In Sha256 mode the stored string is hashed with the reader's PlatformId before
                // the lookup; in Id mode it is used unchanged.
                var idStr = IdStrType == IdStrHandleType.Id ? DbIdStr : DbIdStr.Sha256OsId(dbReader.PlatformId);
                result = mi.Invoke(null, new object[] { dbReader, idStr });
            }


            if(result == null)
                return null;

            var pis = DbRealmQuery.GetPiDbObjects(DbType);

            if(pis == null)
                return null;

            var pi = pis.Find(p => p.Name == DbProperty);

            if(pi == null)
                return null;

            // A null property value also yields null.
            return pi.GetValue(result)?.ToString();
        }
    }

    public class TextDbFromFirst : Text {
        public Type DbClassType { get; set; }
        public string DbProperty { get; set; }

        protected override object ProcessRawText(ISdFile sdFile, IDbReader dbReader) {

            var mi = DbRealmQuery.GetMiForAll(DbClassType);

            if(mi == null)
                return null;

            var queryable = (System.Linq.IQueryable)mi.Invoke(null, new object[] { dbReader, string.Empty, false });

            if(queryable == null)
                return null;

            // Only the first record is read, because the body returns on its first pass. An empty
            // query falls through to null.
            foreach(object result in queryable) {
                var pis = DbRealmQuery.GetPiDbObjects(DbClassType);

                if(pis == null)
                    return null;

                var pi = pis.Find(p => p.Name == DbProperty);

                if(pi == null)
                    return null;

                return pi.GetValue(result)?.ToString();
            }
            return null;
        }
    }
}
