/*
 * User control that shows a spinning graphic scaled by Size. On the first Loaded event it starts
 * the RotateStoryboard resource on spinningProgress and unhooks the handler, so the animation
 * starts once. Each change to Size scales Frame against a 32-pixel base and sets the control's
 * width and height.
 */
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;

namespace Seltabex.Ui.CustomControls
{
    /// <summary>
    /// Interaction logic for Spinner.xaml
    /// </summary>
    public partial class Spinner : ReactiveUserControl<SpinnerVm>
    {
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(
            nameof(Size), typeof(int), typeof(Spinner), new PropertyMetadata(32, SizePropertyChanged));

        public int Size
        {
            get { return (int)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }


        public Spinner()
        {
            InitializeComponent();
            this.Loaded += Spinner_Loaded;
        }

        private void Spinner_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= Spinner_Loaded;
            if (TryFindResource("RotateStoryboard") is System.Windows.Media.Animation.Storyboard storyboard)
            {
                storyboard.Begin(spinningProgress);
            }
        }

        private static void SizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Spinner spinner)) return;
            int size = (int)e.NewValue;
            // For example, Size 48 gives a scale of 1.5 and a 48 by 48 control. The default of 32
            // never calls this handler.
            double scale = (double)size / 32;
            spinner.Frame.RenderTransform = new System.Windows.Media.ScaleTransform(scale, scale);
            spinner.Width = spinner.Height = size;
        }
    }
}
