/*
 * Holds processor details in a plain cache object and turns them into a Realm object. Create
 * builds a new WinCpu and copies every counter, frequency, text field and capability flag across
 * one to one, with no conversion or checks.
 */
using MongoDB.Bson.Serialization.Attributes;
using Realms;

namespace Diag.Database.Models.Win
{
    public sealed class WinCpuCache : IRealmObjectCache
    {
        public int    TotalCores              { get; set; }
        public int    TotalThreads            { get; set; }
        public int    Mhz                     { get; set; }
        public string MhzStr                  { get; set; }
        /// <summary>
        /// Frequency is held twice, as numbers (Mhz as int, Ghz as float) and as preformatted
        /// strings; nothing here derives one from the other, so each must be set on its own.
        /// </summary>
        public float  Ghz                     { get; set; }
        public string GhzStr                  { get; set; }

        public string Model                   { get; set; }
        public string Processor               { get; set; }
        public string Identifier              { get; set; }
        public string VendorIdentifier        { get; set; }

        /// <summary>
        /// The capability flags are copied as they are set, with no cross-check between them or
        /// against the core and thread counts.
        /// </summary>
        public bool   IsSingleCore            { get; set; }
        public bool   IsHyperThreadingCapable { get; set; }
        public bool   IsHyperThreadingEnabled { get; set; }
        public bool   IsMulticoreCapable      { get; set; }
        public bool   IsMulticoreEnabled      { get; set; }
        public bool   IsMultiProcessorEnabled { get; set; }

        public RealmObject Create()
        {
            return new WinCpu
            {
                TotalCores              = TotalCores,
                TotalThreads            = TotalThreads,
                Mhz                     = Mhz,
                MhzStr                  = MhzStr,
                Ghz                     = Ghz,
                GhzStr                  = GhzStr,
                Model                   = Model,
                Processor               = Processor,
                Identifier              = Identifier,
                VendorIdentifier        = VendorIdentifier,
                IsSingleCore            = IsSingleCore,
                IsHyperThreadingCapable = IsHyperThreadingCapable,
                IsHyperThreadingEnabled = IsHyperThreadingEnabled,
                IsMulticoreCapable      = IsMulticoreCapable,
                IsMulticoreEnabled      = IsMulticoreEnabled,
                IsMultiProcessorEnabled = IsMultiProcessorEnabled
            };
        }
    }
}
