// Stand-in for Ookii.Dialogs.Wpf.ProgressDialog (package not served here): a plain WPF window with
// Text, Description, a running progress bar and an optional Cancel button, shown modal over the
// owner while the DoWork handlers run on a background worker; it closes when the work is done.
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Ookii.Dialogs.Wpf
{
    public class ProgressDialog : Component
    {
        private readonly BackgroundWorker _worker = new() { WorkerSupportsCancellation = true };

        public ProgressDialog()
        {
            _worker.DoWork += (s, e) => DoWork?.Invoke(this, e);
        }

        /// <summary>Raised on the background thread when the dialog is shown.</summary>
        public event DoWorkEventHandler DoWork;

        public string WindowTitle { get; set; } = string.Empty;

        public string Text { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        /// <summary>Kept for the callers; the progress bar here runs without an estimate.</summary>
        public bool ShowTimeRemaining { get; set; }

        public bool ShowCancelButton { get; set; } = true;

        /// <summary>
        /// Shows the dialog modal to owner and starts the work; returns once the work has finished.
        /// </summary>
        public void ShowDialog(Window owner)
        {
            if (_worker.IsBusy)
                throw new System.InvalidOperationException("The progress dialog is already running.");

            var description = new TextBlock { Text = Description, Margin = new Thickness(0, 4, 0, 4), TextWrapping = TextWrapping.Wrap };
            var cancel = new Button { Content = "Cancel", MinWidth = 75, HorizontalAlignment = HorizontalAlignment.Right, IsCancel = true };
            cancel.Visibility = ShowCancelButton ? Visibility.Visible : Visibility.Collapsed;

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = Text, FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(description);
            panel.Children.Add(new ProgressBar { IsIndeterminate = true, Height = 16, Margin = new Thickness(0, 4, 0, 8) });
            panel.Children.Add(cancel);

            var window = new Window
            {
                Title = WindowTitle,
                Content = panel,
                Width = 420,
                SizeToContent = SizeToContent.Height,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
                Owner = owner,
            };

            var done = false;
            cancel.Click += (s, e) =>
            {
                _worker.CancelAsync();
                cancel.IsEnabled = false;
            };
            // The window stays until the work ends; closing it only asks the work to cancel.
            window.Closing += (s, e) =>
            {
                if (done)
                    return;
                e.Cancel = true;
                if (ShowCancelButton)
                {
                    _worker.CancelAsync();
                    cancel.IsEnabled = false;
                }
            };

            RunWorkerCompletedEventHandler completed = null;
            completed = (s, e) =>
            {
                _worker.RunWorkerCompleted -= completed;
                done = true;
                window.Close();
            };
            _worker.RunWorkerCompleted += completed;
            window.Loaded += (s, e) => _worker.RunWorkerAsync();
            window.ShowDialog();
        }
    }
}
