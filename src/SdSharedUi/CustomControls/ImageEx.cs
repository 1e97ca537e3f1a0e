/*
 * Border that sizes itself from the image it contains. Setting ImageWidth or ImageHeight runs a
 * change callback that writes the read-only BorderWidth or BorderHeight, and the border's own
 * Width and Height are bound one-way to those. The inner Image is centered and bound to
 * ImageWidth, ImageHeight and Source on this control, so callers set only those three properties.
 * With ImageWidth 16 and ImageHeight 16, the image is 16 by 16 and the border 18 by 19.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Diag.Ui.CustomControls
{
    // This is a port of the Image control, minus the stretching properties.
    // Images are aligned center,middle.
    public class ImageEx : Border
    {
        /// <summary>
        /// Read-only, so only ImageWidthChanged sets it; once ImageWidth is set it equals
        /// ImageWidth plus 2.
        /// </summary>
        public static readonly DependencyPropertyKey BorderWidthPropertyKey = DependencyProperty.RegisterReadOnly(
            "BorderWidth",
            typeof(double),
            typeof(ImageEx),
            new PropertyMetadata());

        /// <summary>
        /// Set only by ImageHeightChanged, as ImageHeight plus 3.
        /// </summary>
        public static readonly DependencyPropertyKey BorderHeightPropertyKey = DependencyProperty.RegisterReadOnly(
            "BorderHeight",
            typeof(double),
            typeof(ImageEx),
            new PropertyMetadata());

        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register(
            "ImageWidth",
            typeof(double),
            typeof(ImageEx),
            new PropertyMetadata(ImageWidthChanged));

        public static readonly DependencyProperty ImageHeightProperty =
            DependencyProperty.Register(
            "ImageHeight",
            typeof(double),
            typeof(ImageEx),
            new PropertyMetadata(ImageHeightChanged));

        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source",
            typeof(ImageSource),
            typeof(ImageEx),
            new PropertyMetadata());

        public ImageEx()
        {
            SnapsToDevicePixels = true;
            // Width and Height follow the read-only border sizes; until ImageWidth and ImageHeight
            // are set, those keep their default of 0.
            SetBinding(WidthProperty, new Binding("BorderWidth") { Source = this, Mode = BindingMode.OneWay });
            SetBinding(HeightProperty, new Binding("BorderHeight") { Source = this, Mode = BindingMode.OneWay });

            Image image = new Image
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            };

            // All three image bindings name this control as their source, so they do not depend on
            // the data context.
            image.SetBinding(WidthProperty, new Binding("ImageWidth") { Source = this, Mode = BindingMode.OneWay });
            image.SetBinding(HeightProperty, new Binding("ImageHeight") { Source = this, Mode = BindingMode.OneWay });
            image.SetBinding(Image.SourceProperty, new Binding("Source") { Source = this, Mode = BindingMode.OneWay });

            // Add Image to Border
            Child = image;
        }

        public double ImageWidth
        {
            get => (double)GetValue(ImageWidthProperty);
            set => SetValue(ImageWidthProperty, value);
        }

        private static void ImageWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SetValue(BorderWidthPropertyKey, (double)e.NewValue + 2.0);
        }
        
        public double ImageHeight
        {
            get => (double)GetValue(ImageHeightProperty);
            set => SetValue(ImageHeightProperty, value);
        }

        private static void ImageHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The height grows by 3 while the width grows by 2, so the border is one unit taller
            // than it is wide around a square image.
            d.SetValue(BorderHeightPropertyKey, (double)e.NewValue + 3.0);
        }

        public ImageSource Source
        {
            get => GetValue(SourceProperty) as ImageSource;
            set => SetValue(SourceProperty, value);
        }


    }
}
