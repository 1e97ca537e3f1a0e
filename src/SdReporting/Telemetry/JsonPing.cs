/*
 * Sends an arbitrary object as telemetry. JsonPing<TSource>.Send serializes the object into a
 * single json parameter, sets Error to "json" and sets Module to OverrideModule or the type name,
 * then runs Ping.Send. The non-generic JsonPing adds static shortcuts that build and send such a
 * ping, and a reflection-based property copier.
 */
using System.Reflection;
using System.Text;
using Diag.Lib;

namespace Diag.Telemetry
{
    public class JsonPing<TSource> : JsonPing where TSource : class
    {
        #region private
        private readonly TSource _tSource;

        #endregion

        #region internal

        internal string OverrideModule { get; set; }

        #endregion
        #region public
        public JsonPing(TSource tSource)
        {
            _tSource = tSource;
        }
        public override void Send(int blockFor = 0)
        {
            Module = OverrideModule ?? typeof(TSource).Name;
            var interfaces = new StringBuilder();
            foreach (var face in typeof(TSource).GetInterfaces())
            {
                interfaces.AppendDelimited(face.FullName, ",");
            }

            Error = "json";
            ParameterList.Add(new Parameter("json", _tSource.ToJsonString()));
            base.Send(blockFor: 0);
        }
        #endregion
    }

    public class JsonPing : Ping
    {
        #region public
        public static TTo Copy<TTo, TFrom>(TFrom from) where TTo : new()
        {
            var to = new TTo();

            var toType = typeof(TTo);
            var fromType = typeof(TFrom);
            // Properties are matched by name only. Those missing on TFrom are skipped, and any get
            // or set that throws, such as a type mismatch or a target without a setter, is
            // ignored, leaving that property at its default.
            foreach (var p in toType.GetProperties())
            {
                var fromP = fromType.GetProperty(p.Name);
                if (fromP == null) continue;
                try
                {
                    p.SetValue(to, fromP.GetValue(from, null), null);
                }
                catch
                {
                }
            }
            return to;
        }

        public static void Send<T>(T source) where T : class
        {
            new JsonPing<T>(source).Send();
        }

        public static void SendSecure<T>(T source) where T : class
        {
            var ping = new JsonPing<T>(source);
            // Secure becomes the use_https flag when Ping.Send posts the telemetry.
            ping.Secure = true;
            ping.Send();
        }

        public JsonPing()
        {
        }
        #endregion
    }
}
