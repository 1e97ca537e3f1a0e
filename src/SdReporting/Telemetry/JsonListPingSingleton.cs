/*
 * Gives JsonListPing a singleton front end. The batcher is static, so there is one per combination
 * of type arguments. Each Add or Send first copies the overridable Module property onto it, so
 * subclasses can rename their pings.
 */
using Diag.Lib;

namespace Diag.Telemetry
{
    public abstract class JsonListPingSingleton<T, TSource, TItem> : Singleton<T>
        where T : Singleton<T>, new()
        where TSource : class, Diag.Telemetry.IJsonList<TItem>, new()
    {
        #region private
        private static readonly JsonListPing<TSource, TItem> _JsonListPing = new JsonListPing<TSource, TItem>();
        #endregion

        #region protected

        protected virtual string Module => typeof(TSource).Name;

        protected JsonListPingSingleton()
        {
        }

        #endregion

        #region public
        public void Add(TItem item)
        {
            _JsonListPing.Module = Module;
            _JsonListPing.Add(item);
        }

        public void Send()
        {
            _JsonListPing.Module = Module;
            _JsonListPing.Send();
        }
        #endregion
    }
}
