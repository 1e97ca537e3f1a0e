/*
 * Button that, once loaded, takes the SecondaryButtonStyle resource as its Style if that resource
 * is found and is a Style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Seltabex.Ui.CustomControls
{
    public class SecondaryButton : Button
    {
        public SecondaryButton()
        {
            this.Loaded += GrayButton_Loaded;
        }

        private void GrayButton_Loaded(object sender, RoutedEventArgs e)
        {
            if (TryFindResource("SecondaryButtonStyle") is Style secondaryStyle)
            {
               this.Style = secondaryStyle;
            }
        }
    }
}
