/*
 * Shows a view model's HTML file in a WebBrowser and reloads it each time ViewModel changes.
 */
using System;
using System.IO;
using System.Reactive.Disposables;
using ReactiveUI;

namespace Diag.Ui.CustomControls
{
    public partial class EditorHtml : ReactiveUserControl<EditorHtmlVm>
    {
        public EditorHtml()
        {
            InitializeComponent();

            // Bind the url path to the WebBrowser
            this.WhenActivated(disposables => { });
            this.ObservableForProperty(p => p.ViewModel).Subscribe(p =>
            {
                if (ViewModel != null)
                {
                    // Copies the whole file into memory so the file stream can be closed at once,
                    // then rewinds it so the browser reads from the start.
                    var content = new MemoryStream();
                    using (var stream = ViewModel.GetStream())
                    {
                        stream.CopyTo(content);
                    }
                    content.Position = 0;
                    webBrowser.NavigateToStream(content);
                }
            });
        }
    }
}
