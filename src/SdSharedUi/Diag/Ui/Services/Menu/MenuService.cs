using System;
using System.Linq;
using System.Windows.Controls;
using DynamicData;

namespace Diag.Ui.Services.Menu
{
    /// <summary>
    /// Holds the top-level menus of the main window; the menu bar mirrors Items.
    /// </summary>
    public class MenuService
    {
        public static MenuService Current { get; } = new MenuService();

        public SourceList<MenuItem> Items { get; } = new SourceList<MenuItem>();

        /// <summary>
        /// Finds a menu item by its path of names, e.g. "File\Open": each part is matched against the
        /// item's Name or, failing that, its header text with whitespace removed. Null when a part is
        /// not found.
        /// </summary>
        public MenuItem Find(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;

            var parts = path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            MenuItem found = null;
            var level = Items.Items.ToList();
            foreach (var part in parts)
            {
                found = level.FirstOrDefault(p => IsNamed(p, part));
                if (found == null)
                    return null;
                level = found.Items.OfType<MenuItem>().ToList();
            }

            return found;
        }

        private static bool IsNamed(MenuItem menuItem, string name)
        {
            var key = name.TrimAllWhitespace();
            if (string.Equals(menuItem.Name, key, StringComparison.OrdinalIgnoreCase))
                return true;
            return menuItem.Header is string header &&
                   string.Equals(header.Replace("_", string.Empty).TrimAllWhitespace(), key, StringComparison.OrdinalIgnoreCase);
        }
    }
}
