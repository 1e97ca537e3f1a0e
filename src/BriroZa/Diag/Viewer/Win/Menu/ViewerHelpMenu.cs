using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Diag.Ui.Services.Menu;

namespace Diag.Viewer.Win.Menu
{
  /// <summary>
  /// Creates the viewer's Help menu.
  /// </summary>
  public static class ViewerHelpMenu
  {
    public const string Name = "Help";

    public static List<MenuItem> Create()
    {
      var hlpMenu = new MenuItem()
      {
        Name = Name.TrimAllWhitespace(),
        Header = Name
      };

      MenuLib.AddMenuItems(hlpMenu,
        new List<MenuItem>()
        {
          new DecryptMenu(),
          new AboutMenu()
        });

      return new List<MenuItem>() { hlpMenu };
    }
  }
}
