/*
 * Clickable area that acts like a link. It shows a hand cursor, takes keyboard focus and tints its
 * background by mouse state. It runs Command with CommandParameter on left-button release or on
 * Space/Enter. Pressing captures the mouse, so the release and re-entry are still seen after the
 * pointer leaves and returns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Diag.Ui.CustomControls
{
    public class LinkArea : UserControl
    {
        public LinkArea()
        {
            Cursor = Cursors.Hand;
            NormalBrush = Brushes.Transparent;
            MouseOverBrush = _LightTint;
            MousePressedBrush = _DarkTint;
            Focusable = true;
            IsTabStop = true;
            // The background is set at load only if none was given, so a Background set in XAML
            // stays until the first mouse interaction replaces it.
            Loaded += LinkArea_Loaded;
        }

        private void LinkArea_Loaded(object sender, RoutedEventArgs e)
        {
            if (Background == null)
            {
                Background = NormalBrush;
            }
        }

        public Brush NormalBrush { get; set; }
        public Brush MouseOverBrush { get; set; }
        public Brush MousePressedBrush { get; set; }

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(LinkArea));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(LinkArea));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Capturing makes sure OnMouseLeftButtonUp reaches this control even if the pointer
            // moves off it.
            Background = MousePressedBrush;
            CaptureMouse();
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Because the mouse is captured, this also runs when the button is released outside
            // the control.
            Background = MouseOverBrush;
            ReleaseMouseCapture();
            DoCommand();
            e.Handled = true;
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            Background = NormalBrush;
            base.OnMouseLeave(e);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if ((e.Key == System.Windows.Input.Key.Space) || (e.Key == System.Windows.Input.Key.Return))
            {
                DoCommand();
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            // Re-entering while dragging with the button still held restores the pressed tint
            // instead of the hover tint.
            var isPressed = IsMouseCaptured && (e.LeftButton == MouseButtonState.Pressed);
            Background = isPressed ? MousePressedBrush : MouseOverBrush;
            base.OnMouseEnter(e);
        }
        private void DoCommand()
        {
            var command = Command;
            // Nothing happens when no command is bound or CanExecute returns false.
            if ((command != null) && command.CanExecute(null))
            {
                command.Execute(CommandParameter);
            }
        }

        /// <summary>
        /// Nearly transparent black overlays. Alpha 10 is used for hover and the slightly darker
        /// alpha 15 for pressed. Both are shared by every instance.
        /// </summary>
        static Brush _LightTint = new SolidColorBrush(Color.FromArgb(10, 0, 0, 0));
        static Brush _DarkTint = new SolidColorBrush(Color.FromArgb(15, 0, 0, 0));
    }
}
