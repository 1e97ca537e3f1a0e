/*
 * Holds the display text for one installed product row; each property raises change notifications,
 * so bound views refresh.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages.HomePage.InstalledProducts
{
  public class ProductStatus : ReactiveObject
  {
    [Reactive] public string Name { get; set; }
    [Reactive] public string Version { get; set; }
    [Reactive] public string InstallStatus { get; set; }
    [Reactive] public string Facts { get; set; }
    [Reactive] public string Actions { get; set; }
  }
}
