/*
 * Keeps the timing and status of the current logging session and scan in one shared instance, and
 * turns them into an SdScanCache row queued on a database config. StartScan takes a new id from a
 * static counter and resets the scan timing. StopScan records the end time, the status and the
 * elapsed whole seconds, and StartLog and StopLog do the same for logging. Write copies whatever
 * values are present when it is called, so it must follow StopScan for the stop time and status to
 * be final.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Diag.Database;
using static Diag.Database.Models.DalreLin.SdScan.Enums;

using Diag.Database.Models.DalreLin;

namespace Diag.Collect {
    public class Scan {
        /// <summary>
        /// The counter is static, so ids keep rising across scans in one process.
        /// </summary>
        private static int _id = 0;
        public int Id { get; private set; }

        public bool IsLogging { get; private set; }

        public long LogSeconds { get; private set; }

        public DateTimeOffset LogStart { get; private set; }

        public DateTimeOffset LogStop { get; private set; }

        public long ScanSeconds { get; private set; }

        public DateTimeOffset ScanStart { get; private set; }

        public DateTimeOffset ScanStop { get; private set; }

        public StatusType Status { get; private set; }

        public string Description { get; private set; }

        public IList<string> Components { get; } = new List<string>();

        public static Scan Current { get; } = new Scan();

        public void StartLog() {
            this.IsLogging = true;
            this.LogSeconds = 0;
            this.LogStart = DateTimeOffset.Now;
            // Stop equals start until StopLog runs, so a record written earlier shows a
            // zero-length logging session.
            this.LogStop = this.LogStart;
            LogFile.Current.Write("Starting Product Logging");
        }

        public void StopLog(StatusType status) {
            this.LogStop = DateTimeOffset.Now;
            this.Status = status;
            var diff = this.LogStop - this.LogStart;
            // Rounds to the nearest whole second, so 90.4 seconds becomes 90. StopLog also
            // overwrites Status, the same field StopScan sets.
            this.LogSeconds = System.Convert.ToInt64(diff.TotalSeconds);
            LogFile.Current.Write($"Stopping Product Logging, which ran for {this.LogSeconds} seconds");
        }

        public void StartScan() {
            // Interlocked.Increment keeps ids unique across threads, and the first scan gets id 1.
            this.Id = Interlocked.Increment(ref _id);
            this.ScanSeconds = 0;
            this.ScanStart = DateTimeOffset.Now;
            this.ScanStop = ScanStart;
            this.Status = StatusType.Starting;
            LogFile.Current.Write($"Start scan Id: {this.Id}");
        }

        public void StopScan(StatusType status) {
            this.ScanStop = DateTimeOffset.Now;
            this.Status = status;
            var diff = this.ScanStop - this.ScanStart;
            this.ScanSeconds = System.Convert.ToInt64(diff.TotalSeconds);
            LogFile.Current.Write($"Stopping scan Id: {this.Id}, which ran for {this.ScanSeconds} seconds");
        }

        public void UpdateDescription(string description) {
            this.Description = description;
        }

        /// <summary>
        /// Appends without clearing, so the names accumulate across calls.
        /// </summary>
        public void UpdateComponets(List<string> components) {
            this.Components.AddRange(components);
        }

        public void Write(IDbConfig dbConfig) {
            var item = new SdScanCache();
            item.Id = this.Id;
            item.LogSeconds = this.LogSeconds;
            item.LogStart = this.LogStart;
            item.LogStop = this.LogStop;
            item.ScanSeconds = this.ScanSeconds;
            item.ScanStart = this.ScanStart;
            item.ScanStop = this.ScanStop;
            item.StatusStr = this.Status.ToString();
            item.IsLogging = this.IsLogging;
            item.Description = this.Description;
            item.Components.AddRange(this.Components);
            
            // The row is only enqueued here, and when it reaches the database depends on the
            // config's queue.
            dbConfig.Enqueue(item);
        }
    }
}
