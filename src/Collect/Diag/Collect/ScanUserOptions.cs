/*
 * Groups the products chosen for scanning and for debugging with the thread-concurrency settings,
 * each starting as an empty or default instance rather than null.
 */
using System.Collections.Generic;
using Diag.Script;

namespace Diag.Collect {
    public class ScanUserOptions {
        public List<Diag.Product> ScanProdComponents { get; set; } = new List<Diag.Product>();

        public List<Diag.Product> DebugProdComponents { get; set; } = new List<Diag.Product>();

        public ConfigConcurrent ConcurrentThreads { get; set; } = new ConfigConcurrent();
    }
}
