using System.Collections.Generic;
using System.Windows.Controls;

namespace Diag.Ui.Services.Menu
{
    public static class MenuLib
    {
        /// <summary>
        /// Appends the items, in order, under the parent menu.
        /// </summary>
        public static void AddMenuItems(MenuItem parent, IEnumerable<MenuItem> menuItems)
        {
            foreach (var menuItem in menuItems)
            {
                parent.Items.Add(menuItem);
            }
        }
    }
}
