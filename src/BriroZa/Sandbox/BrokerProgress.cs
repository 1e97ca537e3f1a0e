/*
 * Runs one piece of work on a thread-pool thread while the calling UI thread sits in a nested
 * dispatcher frame, so the UI keeps processing messages until the work finishes. Progress
 * callbacks from the worker are posted back to the dispatcher and shown in a BrokerProgressWindow.
 * That window is only created if the work is still running when a one-shot timer fires. The worker
 * and the UI thread share the result, the failure, the cancelled flag and the frame. The frame
 * ends only when the worker's finally block posts the stop back to the dispatcher.
 */
using System;
using System.Threading;
using System.Windows.Threading;
using BriroZa;

namespace BriroZa.Sandbox
{
    /// <summary>
    /// Runs a long host-side broker operation with a progress window that appears
    /// when the operation proves to be slow. The work is done on a background thread;
    /// a nested dispatcher frame keeps the launcher's UI pumping while the UI thread
    /// waits, so the window stays responsive and can be cancelled. Progress and
    /// completion are marshalled back to the UI thread.
    /// </summary>
    internal static class BrokerProgress
    {
        /// <summary>
        /// Delay before the window appears; work that completes within 400 ms never shows a window.
        /// </summary>
        private const int ShowAfterMilliseconds = 400;

        internal static FileAccessGrant AcquireWithProgress(string sourcePath,
            System.Security.Principal.SecurityIdentifier containerSid, string stagingRoot, GrantJournal journal)
        {
            // The file name alone is shown in the window, while the full path is used in log
            // messages. A null return means the grant was cancelled or failed, so callers must
            // check for it.
            return RunWithProgress("Preparing the diagnostic archive for the sandbox...",
                System.IO.Path.GetFileName(sourcePath), sourcePath,
                (report, token) => FileAccessGrant.Acquire(sourcePath, containerSid, stagingRoot, journal, report, token));
        }

        /// <summary>
        /// T is restricted to reference types so that null can stand for both cancellation and
        /// failure. The error is logged here rather than rethrown to the caller.
        /// </summary>
        internal static T RunWithProgress<T>(string caption, string detail, string describedItem,
            Func<Action<long, long>, CancellationToken, T> work) where T : class
        {
            var dispatcher = Dispatcher.CurrentDispatcher;
            T result = default(T);
            Exception failure = null;
            bool cancelled = false;
            // Dispatcher.PushFrame keeps pumping messages until Continue becomes false. Only the
            // worker's completion callback clears it.
            var frame = new DispatcherFrame();
            using (var cts = new CancellationTokenSource())
            {
                BrokerProgressWindow window = null;
                // Starts at -1 so the first report is always posted, even at 0%.
                int lastPercent = -1;
                Action<long, long> report = (done, total) =>
                {
                    // progress report
                    if (total <= 0) return;
                    // Integer percentage of bytes done; for example, 50 MB of 200 MB gives 25.
                    // Reports with a zero or negative total are dropped before this point.
                    int percent = (int)(done * 100L / total);
                    // Only a change of whole percent reaches the UI thread, which caps posts at
                    // about 101 however many chunks are reported.
                    if (percent == lastPercent) return;
                    lastPercent = percent;
                    // Background priority lets input and rendering run first. Reports that arrive
                    // before the timer has created the window are discarded.
                    dispatcher.BeginInvoke((Action)(() => { if (window != null) window.Report(done, total, percent); }),
                        DispatcherPriority.Background);
                };

                System.Threading.ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        // Any OperationCanceledException thrown by the work is taken as
                        // cancellation rather than as a failure.
                        result = work(report, cts.Token);
                    }
                    catch (OperationCanceledException)
                    {
                        cancelled = true;
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    finally
                    {
                        // Runs on every outcome, so the nested frame always ends. It is posted
                        // through the dispatcher so the frame is changed on the UI thread that
                        // owns it.
                        dispatcher.BeginInvoke((Action)(() => { frame.Continue = false; }));
                    }
                });

                var timer = new DispatcherTimer(TimeSpan.FromMilliseconds(ShowAfterMilliseconds),
                    DispatcherPriority.Normal, (s, e) =>
                    {
                        // spawn the progress window once the operation proves to be slow
                        ((DispatcherTimer)s).Stop();
                        // If the completion post has already cleared Continue, the work is done
                        // and no window is shown.
                        if (!frame.Continue) return;
                        window = new BrokerProgressWindow(caption, detail, cts);
                        window.Show();
                    }, dispatcher);
                timer.Start();
                try
                {
                    Dispatcher.PushFrame(frame);
                }
                finally
                {
                    // AllowClose must come before Close; otherwise the window's Closing handler
                    // refuses the close and cancels the token instead.
                    timer.Stop();
                    if (window != null)
                    {
                        window.AllowClose();
                        window.Close();
                    }
                }
            }

            // Cancellation is checked before failure. Either way the item is logged and null is
            // returned.
            if (cancelled)
            {
                Diag.LogFile.Current.WriteAlways(string.Format("'{0}' was cancelled by the user.", describedItem));
                return null;
            }
            if (failure != null)
            {
                Diag.LogFile.Current.WriteAlways(string.Format("'{0}' failed: {1}", describedItem, failure.Message));
                return null;
            }
            return result;
        }
    }
}
