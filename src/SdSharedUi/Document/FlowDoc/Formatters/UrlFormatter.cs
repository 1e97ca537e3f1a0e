/*
 * Renders a URL as a WPF hyperlink that shows its raw text, or the URI when the raw text is empty.
 * Only an absolute URI gets a NavigateUri and a click handler; other links show as text that does
 * nothing. A click opens http and https links through the sandbox service when sandboxed, or
 * through the shell otherwise; other schemes are logged and ignored.
 */
using Diag.Document;
using Diag.Sandbox;
using Diag.Ui.Dialogs;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace Diag.Ui.Document.FlowDoc.Formatters
{
	internal class UrlFormatter : ToFlowDocFormatter<Url>
	{
		protected override void OnAdd(Url element, ToFlowDocSettings flowDocSettings)
		{
			Hyperlink link = new Hyperlink(new Run(string.IsNullOrEmpty(element.RawText) ? element.Uri : element.RawText));

			if (Uri.TryCreate(element.Uri, UriKind.Absolute, out Uri uri))
			{
				link.NavigateUri = uri;
				link.RequestNavigate += RequestNavigate;
			}

			// A Hyperlink is an inline, so at the top level it needs a paragraph of its own.
			if (flowDocSettings.BlockStackItems.Count == 0)
			{
				flowDocSettings.FlowDocument.Blocks.Add(new System.Windows.Documents.Paragraph(link));
			}
			else
			{
				flowDocSettings.Add(link);
			}
		}

		private static void RequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			// The event is marked handled first, so WPF does not navigate by itself, even for
			// blocked links.
			e.Handled = true;

			if (e.Uri.Scheme != Uri.UriSchemeHttp && e.Uri.Scheme != Uri.UriSchemeHttps)
			{
				LogFile.Current.WriteAlways("Blocked a report hyperlink with scheme '" + e.Uri.Scheme + "'.");
				return;
			}

			if (SandboxServices.IsSandboxed)
			{
				if (!SandboxServices.OpenUrl(e.Uri.AbsoluteUri))
				{
					// A failed sandbox open is reported to the user.
					SdMessageBox.Show("Unable to open the requested link.");
				}

				return;
			}

			// UseShellExecute lets the system open the URL with its default handler.
			Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
		}
	}
}
