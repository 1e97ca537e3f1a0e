/*
 * Base for every ping. Subclasses fill Error, Module and ParameterList, and Send turns the ping
 * into an EnttTelemetry through Create, stamps it with a process-wide sequence number and the
 * count of failed sends so far, and posts it on a background thread. Product, Version and
 * SessionId come from the shared Properties.Current, and Language comes from the calling thread's
 * culture. The sequence counter is static and guarded by one lock, so every ping in the process
 * draws from it.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Diag.Telemetry
{
    public abstract class Ping : IPing
    {
        #region private
        private static int _PingSeqNum;
        private static readonly object _PingSeqNumLock = new object();
        #endregion
        #region public
        public static int PingSeq
        {
            get
            {
                lock (_PingSeqNumLock)
                {
                    return _PingSeqNum;
                }
            }
            // The setter only moves the counter forward: with 3 stored, setting 5 gives 5 and
            // setting 2 leaves 3.
            set
            {
                lock (_PingSeqNumLock)
                {
                    if (value > _PingSeqNum)
                        _PingSeqNum = value;
                }
            }
        }
        public virtual string Language => Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
        public string CEDLanguage
        {
            get
            {
                // Maps the two-letter ISO code to the CED language name, falling back to the ISO
                // code itself. For example, "pt" gives "brazilian", while "nl" stays "nl".
                if (_CEDLanguages.TryGetValue(Language, out var language)) return language;
                return Language;
            }
        }

        public string MachineId => string.Empty;

        public string SessionId => Properties.Current.SessionId;
        public string Version => Properties.Current.Version;
        public string Product => Properties.Current.Product;

        public string Error { get; set; }
        public string Module { get; set; }

        public List<Parameter> ParameterList { get; set; }

        public bool ReplaceFirstOccurrence { get; set; }

        public bool Secure { get; set; }

        protected Ping()
        {
            ParameterList = new List<Parameter>();
            ReplaceFirstOccurrence = true;
        }

        public virtual void Send(int blockFor = 0)
        {
            var ping = Create(this);

            // The read and the increment happen under one lock, so concurrent sends never share a
            // number; the first ping sends 0 unless PingSeq was raised.
            lock (_PingSeqNumLock)
            {
                ping.addExtendedParameter("SilentPingSeq", _PingSeqNum.ToString());
                ++_PingSeqNum;
            }

            ping.addExtendedParameter("SilentPingErrors", ping.GetPingErrors().ToString());
            ping.postTelemetry(Secure, blockFor);
        }

        public bool GetKnowledgeUrl(out string redirectUrl, bool useHttps = false, int timeoutMs = 10000)
        {
            return Create(this).getKnowledgeURL(out redirectUrl, useHttps, timeoutMs);
        }

        private static Dictionary<string, string> _CEDLanguages = new Dictionary<string, string>
        {
            {"pt", "brazilian"},
            {"zh", "chinese_simple"},
            {"en", "english"},
            {"fr", "french"},
            {"de", "german"},
            {"it", "italian"},
            {"ja", "japanese"},
            {"ru", "russian"},
            { "es", "spanish"},
            { "sv", "swedish"}
        };

        public static EnttTelemetry Create(IPing iPing)
        {
            // SessionId fills the build slot, and the raw ISO Language, not CEDLanguage, fills the
            // language slot.
            var ping = new EnttTelemetry(iPing.Product, iPing.Version, iPing.Error, iPing.Module, iPing.SessionId, iPing.Language);

            foreach (var p in iPing.ParameterList)
            {
                ping.addExtendedParameter(p.Name, p.Value, iPing.ReplaceFirstOccurrence);
            }

            return ping;
        }
        #endregion
    }
}
