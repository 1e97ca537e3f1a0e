/*
 * Hosts the external decryption service in a WebView2 window and reads the key and IV from the
 * page it answers with. The constructor starts creating the WebView2 environment in the private
 * temp folder; when the core view is ready, it navigates to the view model's Url. After a
 * navigation that ends on the decrypt path, the page text is parsed into a DecryptionKeyIv, stored
 * on the view model, and the dialog closes with true. Closing with a false result marks the user's
 * decryption key as disabled.
 */
using System;
using System.Reactive.Disposables;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Diag.Lib;
using Diag.Ui.Lib;
using ReactiveUI;
using Diag.Database;
using CoreWebView2InitializationCompletedEventArgs = Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs;
using CoreWebView2NavigationCompletedEventArgs = Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs;
using WebView2 = Microsoft.Web.WebView2.Wpf.WebView2;

namespace Diag.Ui.Dialogs
{
    /// <summary>
    /// Dialog that shows the external decryption service in a WPF WebView2 control
    /// and reads the returned key and IV.
    /// </summary>
    /// <seealso cref="ReactiveWindow{ShowDecryptExternalVm}" />
    /// <seealso cref="System.Windows.Markup.IComponentConnector" />
    public partial class ShowDecryptExternal : ReactiveWindow<ShowDecryptExternalVm>
    {
        /// <summary>
        /// The environment setup started by the constructor; InitializeAsync catches and logs its
        /// own exceptions, and nothing awaits this task.
        /// </summary>
        private Task _task;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowDecryptExternal"/> class.
        /// </summary>
        public ShowDecryptExternal()
        {
            try
            {
                LogFile.Current.Write($"ShowDecryptExternal");
                InitializeComponent();

                ViewModel = new ShowDecryptExternalVm();
                var mainWindow = System.Windows.Application.Current?.MainWindow;
                // The main window becomes owner only if it exists, is not this dialog and already
                // has a window handle; otherwise the dialog opens unowned.
                if (mainWindow != null &&
                    !ReferenceEquals(mainWindow, this) &&
                    new WindowInteropHelper(mainWindow).Handle != IntPtr.Zero)
                {
                    Owner = mainWindow;
                }
                Title = Properties.Current.ToolName;
                _task = InitializeAsync();

                this.WhenActivated(disposables =>
                {
                    this.OneWayBind(ViewModel,
                        vm => vm.Status,
                        v => v.statusTextBlock.Text).DisposeWith(disposables);
                    this.OneWayBind(ViewModel,
                        vm => vm.IsStatusDisplayed,
                        v => v.statusTextBlock.Visibility).DisposeWith(disposables);
                });
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }

        private void WebView2_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }

        private void WebView2_OnNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            try
            {
                if (!(sender is WebView2 wv2))
                {
                    return;
                }
                // Redirects and other pages are ignored; only a navigation that ends on the
                // decrypt endpoint path is read, and the view is hidden so the raw reply is not
                // shown.
                if (wv2.Source.AbsolutePath != "/decryption/api/decrypt/")
                {
                    return;
                }
                wv2.Visibility = Visibility.Hidden;
                Response(wv2);
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }

        private async void Response(WebView2 webView2)
        {
            try
            {
                // ExecuteScriptAsync returns the page text as a JSON string literal, so quotes
                // arrive escaped and line breaks as backslash sequences; the steps below undo
                // that.
                var result = await webView2.CoreWebView2.ExecuteScriptAsync("document.body.innerText");

                // The decryption service may answer with a page instead of the expected JSON;
                // in that case a status message is shown.
                var start = result.IndexOf('{');
                var end = start < 0 ? -1 : result.IndexOf('}', start);
                if (start < 0 || end < 0)
                {
                    LogFile.Current.Write("Decryption service returned an unexpected response: " + result);
                    if (ViewModel != null)
                    {
                        ViewModel.Status = "The Decryption Service did not return a key.";
                        ViewModel.IsStatusDisplayed = true;
                    }
                    return;
                }

                // Starting at the first brace, escaped quotes become plain quotes and escaped line
                // breaks are dropped; the text up to the first closing brace is then parsed, so
                // {\"key\":\"k\",\"iv\":\"v\"} becomes {"key":"k","iv":"v"}.
                var innerText = result.Substring(start).Replace("\\\"", "\"").Replace("\\n", "").Replace("\\r", "");
                var cut = innerText.Substring(0, innerText.IndexOf('}') + 1);

                ViewModel.Decryption = cut.FromJsonString<DecryptionKeyIv>(Json.SystemTextJsonVersion);


                // Setting DialogResult on a modal window ends ShowDialog with true, which
                // ExternalDecryptSource needs before it takes ViewModel.Decryption.
                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }

        private void BottomBorder_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Arrow;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }

        private void ExternalDecryptUi_OnClosed(object sender, EventArgs e)
        {
            try
            {
                // DialogResult is false when the window closed without a parsed reply, including
                // when the user closes it; the stored key's state is then set to Disabled and its
                // values are left as they are.
                if (DialogResult == false && Properties.Current.UserData != null)
                {
                    Properties.Current.UserData.DecryptionKey.State = CryptKey.StateType.Disabled;
                }

                BottomBorder.MouseEnter -= BottomBorder_MouseEnter;
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }

        /// <summary>
        /// Creates the WebView2 environment and initializes the web view.
        /// </summary>
        private async Task InitializeAsync()
        {
            try
            {
                // A null browser folder uses the installed WebView2 runtime, and the browser's
                // user data goes to the private temp folder.
                var environment = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(
                    null,
                    Properties.Current.PrivateTempDir.Dir);

                await webView2.EnsureCoreWebView2Async(environment);
             }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }

        private void WebView2_OnCoreWebView2InitializationCompleted(object sender,
            CoreWebView2InitializationCompletedEventArgs e)
        {
            try
            {
                // Navigation can only start here because CoreWebView2 is not available until
                // initialization completes.
                webView2.CoreWebView2.Navigate(ViewModel?.Url);
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }
        }
     }
}
