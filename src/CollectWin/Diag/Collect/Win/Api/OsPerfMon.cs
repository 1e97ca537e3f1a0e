/*
 * Reads Windows performance counters from the LogicalDisk, Paging File and ProcessorPerformance
 * categories and queues one cache row per counter instance for the database. Counters whose names
 * do not start with "%" are written as soon as they are found, using their raw value. Counters
 * starting with "%" are held back and sampled three times about a second apart through the nested
 * PerfmonCounter. They are written afterwards, so their stored value comes from real samples
 * rather than from the first read. Cancellation is checked between steps and turns into a Canceled
 * result.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Diag.Database;
using Diag.Database.Models.Win;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Win.Api
{
    public class OsPerfMon : DbWriteCmd
    {
        /// <summary>
        /// Pairs a counter with its category and instance and keeps its two most recent samples,
        /// with value1 the older and value2 the newer; Value turns them into the string that is
        /// stored.
        /// </summary>
        private class PerfmonCounter
        {
            // KEEP THESE PUBLIC
            public PerformanceCounterCategory Category;
            public string InstanceName;
            public PerformanceCounter Counter;

            // PRIVATES
            double value1;
            double value2;

            /// <summary>
            /// Shifts the newer sample into value1 before reading a new one, so after two calls
            /// value1 and value2 hold consecutive samples. A failed read stores 0 as the newest
            /// sample instead of throwing, so the sampling passes in OnExecute carry on.
            /// </summary>
            public void NextValue()
            {
                // Note that not all counters are valid for each instance and yield an error. This is ok.
                value1 = value2;
                try
                {
                    value2 = Counter.NextValue();
                }
                catch
                {
                    value2 = 0;
                }
            }

            public string Value
            {
                get
                {
                    try
                    {
                        // Only names starting with "%" use the sampled values; all other counters
                        // report RawValue read at the moment Value is called, so they never need
                        // NextValue.
                        if (Counter.CounterName.StartsWith("%"))
                        {
                            switch (Counter.CounterName)
                            {
                                case @"% Free Space":
                                    return value2.ToString(@"f2");
                                case @"% Usage Peak":
                                case @"% Disk Time":
                                case @"% Idle Time":
                                case @"% Disk Read Time":
                                case @"% Disk Write Time":
                                case @"% Usage":
                                    // These names report the mean of the last two samples, e.g.
                                    // value1 12.4 and value2 15.6 give (12.4 + 15.6) / 2 =
                                    // "14.00".
                                    return ((value1 + value2) / 2).ToString(@"f2");
                                default:
                                    return value2.ToString(@"f2");
                            }
                        }
                        else
                            return Counter.RawValue.ToString();
                    }
                    catch
                    {
                        // Any failure while reading, such as RawValue on an instance that no
                        // longer exists, is stored as "0".
                        return @"0";
                    }
                }
            }
        }

        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => @"Collecting System Performance Counters";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            // Only categories with these exact names are read; every other category from
            // GetCategories is skipped.
            List<string> categoryNames = new List<string>
                {"LogicalDisk", "Paging File", "ProcessorPerformance"};

            // Holds the "%" counters so they can all be sampled together after enumeration
            // finishes.
            List<PerfmonCounter> counterList = new List<PerfmonCounter>();

            CancellationToken cancelToken = message.CreateCombinedTokenSource.Token;

            try
            {
                // Enumerate each category in the perfmon registry.
                foreach (PerformanceCounterCategory category in PerformanceCounterCategory.GetCategories())
                {
                    message.CheckCancellation();

                    if (!categoryNames.Contains(category.CategoryName))
                        continue;

                    try
                    {
                        // category.InstanceNames is empty for some unknown reason!!
                        foreach (string instanceName in category.GetInstanceNames())
                        {
                            message.CheckCancellation();
                            // A failure for one instance is swallowed so the remaining instances
                            // are still read, while cancellation still ends the command with a
                            // Canceled result.
                            try
                            {
                                foreach (PerformanceCounter counter in category.GetCounters(instanceName))
                                {
                                    message.CheckCancellation();

                                    PerfmonCounter perfmonCounter = new PerfmonCounter
                                    {
                                        Category = category,
                                        InstanceName = instanceName,
                                        Counter = counter
                                    };

                                    // We have to do percentage differences so store this coutner for later processing.
                                    if (counter.CounterName.StartsWith("%"))
                                        counterList.Add(perfmonCounter);
                                    else
                                        WriteCounter(perfmonCounter, message);
                                }
                            }
                            catch (System.OperationCanceledException)
                            {
                                return CmdResult.Canceled();
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch (System.OperationCanceledException)
                    {
                        return CmdResult.Canceled();
                    }
                    catch
                    {
                        // ignored, related to Sys drivers e.g.IWlanAutoConfStore2GwStatsPerfSum -> works in debugger only for some reason.
                    }
                }

                // Get the perc% coutners.
                counterList.ForEach(counter =>
                {
                    // The first NextValue on a calculated counter returns 0 because there is no
                    // earlier sample, so this pass only primes each counter. CheckCancellation
                    // throws out of ForEach to the outer catch.
                    message.CheckCancellation();
                    counter.NextValue();
                });
                
                // The one-second waits give each counter an interval to measure; after the third
                // pass value1 and value2 hold two one-second samples that Value may average.
                Thread.Sleep(1000);
                counterList.ForEach(counter =>
                {
                    message.CheckCancellation();
                    counter.NextValue();
                });

                Thread.Sleep(1000);
                counterList.ForEach(counter =>
                {
                    message.CheckCancellation();
                    counter.NextValue();
                });

                // Write the data
                counterList.ForEach(counter =>
                    {
                        message.CheckCancellation();
                        // Written only after all three passes, so every "%" row carries sampled
                        // values.
                        WriteCounter(counter, message);
                    }
                );

                return CmdResult.Ok();
            }
            catch (System.OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (System.Exception ex)
            {
                // Any other error is logged against this command and reported as an error result.
                ex.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(ex.Message);
            }
        }

        /// <summary>
        /// Maps one counter to a WinPerfmonCounterCache row: the category name fills Object, the
        /// machine name fills Parent and the instance lifetime is stored as text. Value is read
        /// here, so non-% counters get their raw value at the time of writing.
        /// </summary>
        private void WriteCounter(PerfmonCounter counter, Message message)
        {
            WinPerfmonCounterCache cacheData = new WinPerfmonCounterCache
            {
                Object = counter.Category.CategoryName,
                Instance = counter.InstanceName,
                Counter = counter.Counter.CounterName,
                ExplainText = counter.Counter.CounterHelp,
                TimeSpan = counter.Counter.InstanceLifetime.ToString(),
                Parent = counter.Counter.MachineName,
                Value = counter.Value
            };

            Enqueue(cacheData, message);
        }
    }
}
