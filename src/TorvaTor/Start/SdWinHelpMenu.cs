using Diag.Ui.Services.Menu;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Diag.Collect.Win.Start
{
  /// <summary>
  /// Service class to create and hold all help items for the main window
  /// </summary>
  public static class SdWinHelpMenu
  {
    #region Fields
    public const string Name = "Help";
    #endregion Fields

    #region Methods
    /// <summary>
    /// Creates the help items
    /// </summary>
    /// <returns>All services help items in a list</returns>
    public static List<MenuItem> Create()
    {
      // The element name is the header with whitespace removed.
      var hlpMenu = new MenuItem()
      {
        Name = Name.TrimAllWhitespace(),
        Header = Name
      };

      // The help items appear in this order under the single Help entry.
      MenuLib.AddMenuItems(hlpMenu,
        new List<MenuItem>()
        {
          new DecryptMenu(),
          new ThirdPartyMenu(),
          new AboutMenu(),
          new CmdLineMenu()
        });

      // Returned as a one-element list so callers can merge it with other top-level menus.
      return new List<MenuItem>() { hlpMenu };
    }
    #endregion Methods
  }
}
