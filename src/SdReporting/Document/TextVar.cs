/*
 * Resolves text from the variable named VarName. If the variable is a Realm object, the property
 * named Property is read and returned as a string.
 */
using Seltabex.Database;
using System.Reflection;
using Diag.Database;
using Diag.Lib;

namespace Diag.Document {
    public class TextVar : Text {
        public string VarName { get; set; }

        public string Property { get; set; }

        protected override object ProcessRawText(ISdFile sdFile, IDbReader dbReader) {
            var variable = GetVariable(VarName);

            if(variable == null)
                return null;

            System.Collections.Generic.List<PropertyInfo> pis = null;

            // A variable that is not a Realm object leaves pis null, so it resolves to null.
            if(variable is Realms.RealmObject rvar)
                pis = DbRealmQuery.GetPiDbObjects(rvar.GetType());

            if(pis == null)
                return null;

            var pi = pis.Find(p => p.Name == Property);

            if(pi == null)
                return null;

            return pi.GetValue(variable)?.ToString();
        }
    }
}
