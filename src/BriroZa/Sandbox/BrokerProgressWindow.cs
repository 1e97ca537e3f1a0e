/*
 * Builds a fixed-width, centered progress window that shows a caption, a dimmed detail line, a 0
 * to 100 progress bar, a status line and a Cancel button. Both the Cancel button and any attempt
 * to close the window request cancellation on a token source supplied by the caller. The window
 * cannot be closed until its owner calls AllowClose, so only the code that started the operation
 * can dismiss it.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace BriroZa.Sandbox
{
    /// <summary>
    /// A simple progress window shown while the broker stages the archive into
    /// the sandbox. It lets the user see that something is happening and cancel
    /// the operation; closing the window also cancels it.
    /// </summary>
    internal sealed class BrokerProgressWindow : Window
    {
        private readonly ProgressBar _bar;
        private readonly TextBlock _detail;
        /// <summary>
        /// Created and disposed by the caller; the window only calls Cancel on it.
        /// </summary>
        private readonly CancellationTokenSource _cancellation;
        /// <summary>
        /// Stays false until AllowClose is called, and the Closing handler checks it.
        /// </summary>
        private bool _closeAllowed;

        internal BrokerProgressWindow(string caption, string detail, CancellationTokenSource cancellation)
        {
            _cancellation = cancellation;
            Title = Diag.Properties.Current.ToolName;
            Width = 460;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ShowInTaskbar = true;

            var panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(new TextBlock { Text = caption, Margin = new Thickness(0, 0, 0, 6), TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(new TextBlock { Text = detail, Margin = new Thickness(0, 0, 0, 10), TextTrimming = TextTrimming.CharacterEllipsis, Opacity = 0.75 });
            _bar = new ProgressBar { Height = 18, Minimum = 0, Maximum = 100 };
            panel.Children.Add(_bar);
            _detail = new TextBlock { Margin = new Thickness(0, 6, 0, 12), Opacity = 0.75 };
            panel.Children.Add(_detail);
            var cancel = new Button { Content = "Cancel", Width = 88, Height = 26, HorizontalAlignment = HorizontalAlignment.Right };
            cancel.Click += (s, e) =>
            {
                // The button is disabled so cancellation is requested once. "Cancelling..." stays
                // visible until the owner closes the window, unless a later report overwrites it.
                cancel.IsEnabled = false;
                _detail.Text = "Cancelling...";
                _cancellation.Cancel();
            };
            panel.Children.Add(cancel);
            Content = panel;

            Closing += (s, e) =>
            {
                // A user close is turned into a cancellation request and the window stays open.
                // After AllowClose, Close goes through normally.
                if (!_closeAllowed) { e.Cancel = true; _cancellation.Cancel(); }
            };
        }

        internal void Report(long done, long total, int percent)
        {
            // The percent is taken as given, not recomputed. For example, 52428800 of 209715200
            // bytes at 25 shows "50.0 MB of 200.0 MB (25%)".
            _bar.Value = percent;
            _detail.Text = string.Format("{0:N1} MB of {1:N1} MB ({2}%)",
                done / 1048576.0, total / 1048576.0, percent);
        }

        internal void AllowClose()
        {
            _closeAllowed = true;
        }
    }
}
