/*
 * Builds a menu item whose command gathers two lists of third-party entries, one shared from
 * ThirdParty.SharedThirdParties and one static to this class, into a single list. It sorts that
 * list by name and hands it to a ShowThirdParty dialog's view model. Nothing is gathered at
 * construction; the combined list is built again on every invocation, after the static field has
 * been initialised. The static list is shared by every instance of the menu item and is only read.
 * The dialog is filled before it is shown and is then shown modally, so control returns to the
 * menu only after the user closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Windows.Controls;
using ReactiveUI;

using Diag.Ui.Dialogs;

namespace Diag.Collect.Win.Start {
	/// <summary>
	/// Menu entry that shows the bundled components and their licences in a dialog, listing the
	/// shared entries together with the ones specific to this tool.
	/// </summary>
	public class ThirdPartyMenu : MenuItem {
	    /// <summary>
	    /// This text is the header and, with all whitespace removed, the control's Name, so
	    /// changing it changes both.
	    /// </summary>
	    public const string LtId = "Third Party Attributions";

	    /// <summary>
	    /// The constructor only sets identity and wiring. The command takes a Unit parameter and
	    /// its body runs synchronously on each invocation.
	    /// </summary>
	    public ThirdPartyMenu() {
	        // WPF requires Name to be a valid identifier, so spaces cannot stay in it. "Third
	        // Party Attributions" becomes "ThirdPartyAttributions" here.
	        Name = LtId.TrimAllWhitespace();
	        // The header keeps the spaces, so the displayed text and the Name differ only by
	        // whitespace.
	        Header = LtId;
	        // Each invocation builds a fresh list, so repeated clicks never add duplicates to the
	        // static lists.
	        Command = ReactiveCommand.Create((Unit p) => {
	            // Shared entries are added before the tool's own entries. OrderBy is a stable
	            // sort, so when two entries have the same Name, the shared one still appears first
	            // in the dialog.
	            List<ThirdParty> w = new List<ThirdParty>();
	            // AddRange copies the element references into the local list. Later changes to the
	            // local list therefore never alter the shared list.
	            w.AddRange(ThirdParty.SharedThirdParties);
	            // Entries found in both lists are not merged; each copy is shown.
	            w.AddRange( _thirdParties);

	            // A new dialog is created on every click, and its view model list is filled before
	            // ShowDialog. This way the sorted entries are already in place when the window
	            // first renders.
	            ShowThirdParty dlg = new ShowThirdParty();
	            // Sorted by Name only, with the shared and tool-specific entries interleaved in
	            // the result.
	            dlg.ViewModel.ThirdParties.AddRange(w.OrderBy(p1 => p1.Name).ToList());
	            // Modal: the command does not return until the dialog is closed.
	            dlg.ShowDialog();
	        });
	    }
        /// <summary>
        /// One entry per bundled package, keeping the package name and version as published, so
        /// these have to be updated along with the shipped files.
        /// </summary>
        private static List<ThirdParty> _thirdParties = new List<ThirdParty> {
            new ThirdParty(ThirdParty.LicenseType.Apache2, "2.10.1", "google-gson", "https://github.com/google/gson",
                "Apache License 2.0"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "4.8.0", "Microsoft.CodeAnalysis.Common",
                "https://github.com/dotnet/roslyn", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "4.8.0", "Microsoft.CodeAnalysis.CSharp",
                "https://github.com/dotnet/roslyn", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "4.8.0", "Microsoft.CodeAnalysis.Scripting.Common",
                "https://github.com/dotnet/roslyn", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "1.10.0", "microsoft/etl2pcapng", "https://github.com/microsoft/etl2pcapng",
                "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "4.5.1", "System.Buffers", "https://dot.net", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "8.0.0", "System.Collections.Immutable", "https://dot.net/", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "6.0.0", "System.ComponentModel.Annotations", "https://dot.net", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "8.0.1", "System.Drawing.Common", "https://github.com/dotnet/winforms", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "4.5.5", "System.Memory", "https://dot.net", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "4.5.0", "System.Numerics.Vectors", "https://dot.net", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "6.0.0", "System.Reactive", "https://github.com/dotnet/reactive", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "8.0.0", "System.Reflection.Metadata", "https://dot.net", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "6.0.0", "System.Runtime.CompilerServices.Unsafe", "https://dot.net", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "8.0.0", "System.Text.Encoding.CodePages", "https://dot.net", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "8.0.0", "System.Text.Encodings.Web", "https://dot.net", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "8.0.1", "System.Text.Json", "https://dot.net", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "8.0.0", "System.Threading.Channels", "https://dot.net", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "4.5.4", "System.Threading.Tasks.Extensions", "https://dot.net", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.MitNet, "4.5.0", "System.ValueTuple", "https://dot.net", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.Core", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.AMSI", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.Cryptography", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.FirewallApi", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.Gdi32", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.IpHlpApi", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.Kernel32", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.Mpr", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.NetApi32", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.NetListMgr", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.NtDll", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.NTDSApi", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.Ole", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.PowrProf", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.Rpc", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.Security", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.SetupAPI", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.Shared", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.ShlwApi", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.User32", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.WinINet", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.WinTrust", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.WlanApi", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.Ws2_32", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.PInvoke.WTSApi32", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.Security", "https://github.com/dahall/vanara", "MIT License"),
            new ThirdParty(ThirdParty.LicenseType.Etg, "3.4.17", "Vanara.SystemServices", "https://github.com/dahall/vanara", "MIT License")
        };
    }
}
