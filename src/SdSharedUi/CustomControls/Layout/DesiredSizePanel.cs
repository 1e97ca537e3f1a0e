using System;
using System.Windows;
using System.Windows.Controls;

namespace Diag.Ui.CustomControls.Layout
{
    /// <summary>
    /// A panel that assigns its children their desired size.
    /// </summary>
    /// <remarks>
    ///     As in sizes their DesiredSize property.
    ///     This means that all the children get as much space as they claim they need.
    ///     However a size can be set for the maximum desired size. If it is not infinity, the desired size can
    ///     never exceed this value (all children are then adjusted by their measure).
    /// </remarks>
    public class DesiredSizePanel : Panel
    {
        /// <summary>
        /// The maximum with that the panel will allow for its children (the arrange size is measured).
        /// </summary>
        public double MaxDesiredWidth
        {
            get => (double)GetValue(MaxDesiredWidthProperty);
            set => SetValue(MaxDesiredWidthProperty, value);
        }

        /// <summary>
        /// Defaults to infinity, which means no limit; a change triggers a new measure through
        /// MaxDesiredSizeChanged.
        /// </summary>
        public static readonly DependencyProperty MaxDesiredWidthProperty =
          DependencyProperty.Register("MaxDesiredWidth", typeof(double),
          typeof(DesiredSizePanel), new UIPropertyMetadata(double.PositiveInfinity, MaxDesiredSizeChanged));

        /// <summary>
        /// The maximum height that the panel will allow for its children (the arrange size is measured).
        /// </summary>
        public double MaxDesiredHeight
        {
            get => (double)GetValue(MaxDesiredHeightProperty);
            set => SetValue(MaxDesiredHeightProperty, value);
        }

        public static readonly DependencyProperty MaxDesiredHeightProperty =
          DependencyProperty.Register("MaxDesiredHeight", typeof(double),
          typeof(DesiredSizePanel), new UIPropertyMetadata(double.PositiveInfinity, MaxDesiredSizeChanged));

        /// <summary>
        /// Monitors changes to the specified dependency property.
        /// </summary>
        /// <param name="d">The object whose value has changed.</param>
        /// <param name="e"> The old and new values.</param>
        private static void MaxDesiredSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uiElement = d as UIElement;
            // Only a UIElement can be measured again; for any other object nothing happens.
            uiElement?.InvalidateMeasure();
        }

        private Size _LastArrangeSize;

        /// <summary>
        /// A limit is applied only along an axis that is infinite, and a finite available size
        /// always takes precedence over the maximum.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {

            if(double.IsInfinity(availableSize.Width))
            {
                availableSize.Width = MaxDesiredWidth;
            }

            if(double.IsInfinity(availableSize.Height))
            {
                availableSize.Height = MaxDesiredHeight;
            }

            return DoMeasure(availableSize);
        }

        /// <summary>
        /// Measures and stores the measured sizes of itself and all its children.
        /// </summary>
        /// <param name="availableSize">The size to partition (typically the arrange size).</param>
        /// <returns>The desired size of this panel.</returns>
        private Size DoMeasure(Size availableSize)
        {
            var measuredSize = new Size();

            foreach(UIElement child in InternalChildren)
            {
                child.Measure(availableSize);

                // very rarely size exceeds maximum for textblock control (32752) so reduce size automatically
                //  to prevent it throwing an exception and ruining the whole event column UI.
                if(child.DesiredSize.Width > 32000)
                {
                    if(child is TextBlock tblk && tblk.TextTrimming != TextTrimming.None) // for my use case trimming is on so removing it should fix this irretation
                    {
                        tblk.TextTrimming = TextTrimming.None;
                        tblk.Measure(availableSize);
                    }
                }

                // One pixel is added to each child's size, so a panel holding a single 100-wide
                // child asks for 101.
                measuredSize.Width = Math.Max(child.DesiredSize.Width + 1, measuredSize.Width);

                // As DesiredWidth is also used by the WrapPanel to decide
                // when to break the rows, we need to restrict it.
                if(availableSize != _LastArrangeSize && _LastArrangeSize != new Size())
                {
                    child.Measure(_LastArrangeSize);
                }

                measuredSize.Height = Math.Max(child.DesiredSize.Height + 1, measuredSize.Height);
            }

            return measuredSize;
        }

        /// <summary>
        /// Sizes and arranges this panel's child items.
        /// </summary>
        /// <param name="finalSize">The size this panel makes available for the arrangement of its children.</param>
        /// <returns>The size of the panel.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Measuring again only when the size changes keeps arrange from starting a measure on
            // every pass; _LastArrangeSize has to be set first, because DoMeasure compares against
            // it.
            if(_LastArrangeSize != finalSize)
            {
                _LastArrangeSize = finalSize;

                DoMeasure(finalSize);
            }

            // The complete available size is used by every child.
            foreach(UIElement child in InternalChildren)
            {
                // Every child sits at the origin and fills the whole panel, so children overlap.
                child.Arrange(new Rect(finalSize));
            }

            return finalSize;
        }
    }
}
