using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Diag.Ui.Services.Menu;

namespace Diag.Viewer.Win.Menu
{
  /// <summary>
  /// Creates the viewer's File menu: opening a saved archive.
  /// </summary>
  public static class ViewerFileMenu
  {
    public const string Name = "File";

    /// <summary>
    /// The File entry with Open under it, so the status bar finds "File\Open".
    /// </summary>
    public static List<MenuItem> Create()
    {
      var fileMenu = new MenuItem()
      {
        Name = Name.TrimAllWhitespace(),
        Header = Name
      };

      MenuLib.AddMenuItems(fileMenu,
        new List<MenuItem>()
        {
          new OpenReportMenu()
        });

      return new List<MenuItem>() { fileMenu };
    }
  }
}
