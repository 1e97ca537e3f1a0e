/*
 * Collects items into a JSON list ping so no single ping grows too large. Each Add reserializes
 * the whole list, and once the list passes 14000 characters it is sent and a new batch starts.
 * Send wraps the list in a new TSource and hands it to JsonPing under Module, which defaults to
 * TSource's type name.
 */
using System.Collections.Generic;
using Diag.Lib;

namespace Diag.Telemetry
{
    public class JsonListPing<TSource, TItem> where TSource : class, IJsonList<TItem>, new()
    {
        #region private
        private readonly List<TItem> _List;
        #endregion

        #region internal

        internal string Module { get; set; }

        #endregion

        #region public
        public JsonListPing()
        {
            _List = new List<TItem>();
            Module = typeof(TSource).Name;
        }
        public JsonListPing(IEnumerable<TItem> list) : this()
        {
            foreach (var item in list)
            {
                Add(item);
            }
        }

        public void Add(TItem item)
        {
            _List.Add(item);

            var json = _List.ToJsonString();
            var len16k = json.Length > 16000;
            var len14k = json.Length > 14000;
            if (!len16k && !len14k) return;
            // Above 16000 characters the newest item is held back, the rest is sent, and the item
            // is re-added to start the next batch. Between 14000 and 16000 the item goes out with
            // the batch. For example, 15000 sends everything, while 16500 sends all but the last
            // item.
            if (len16k)
            {
                _List .RemoveAt(_List.Count - 1);
            }
            Send();
            if (len16k)
            {
                _List.Add(item);
            }
        }
        public void Send()
        {
            var jsonList = new TSource {List = _List};

            new JsonPing<TSource>(jsonList){OverrideModule = Module}.Send();

            // JsonPing.Send has already turned the list into its json parameter by this point, so
            // clearing empties the buffer for the next batch.
            _List.Clear();
        }
        #endregion
    }
}
