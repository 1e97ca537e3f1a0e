/*
 * Code-behind for the read-only home page; it only loads its XAML.
 */
using System.Reactive.Disposables;
using System.Windows.Controls;
using ReactiveUI;

namespace Diag.Ui.Pages;

public partial class HomeReadOnlyPage : ReactiveUserControl<HomeReadOnlyPageVm>
{
    public HomeReadOnlyPage()
    {
        InitializeComponent();
    }
}
