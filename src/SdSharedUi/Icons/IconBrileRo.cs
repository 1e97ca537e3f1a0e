/*
 * Image control showing a PNG bundled in the SdSharedUi assembly, sized to 32 by 32.
 */
using System;
using System.Windows.Media.Imaging;
using Diag.Ui.CustomControls;

namespace Diag.Ui.Icons
{
    public class IconBrileRo : ImageEx
    {
        public IconBrileRo()
        {
            Source = new BitmapImage(new Uri("/SdSharedUi;component/Images/BrileRo.png", UriKind.Relative));
            ImageWidth = 32;
            ImageHeight = 32;
        }
    }
}
