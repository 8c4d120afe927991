/*
 * Draws watermark text over a Control, owning one TextBlock as its only visual child. The text
 * block copies the control's font and foreground once, at construction, and is drawn at 40%
 * opacity. The overrides below measure and arrange it within the adorner. ResizeWatermark sizes it
 * to the control and insets it by border plus padding, and the behavior calls it again whenever
 * the control's size changes.
 */
namespace ObroRo.Common.Presentation.Behaviors
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    /// <summary>
    /// Adorner for WatermarkBehavior.
    /// </summary>
    public class WatermarkAdorner : Adorner
    {
        private readonly TextBlock _watermark;

        public WatermarkAdorner(Control adornedTextBox, string watermarkText)
            : base(adornedTextBox)
        {
            if (adornedTextBox == null)
            {
                throw new ArgumentNullException("adornedTextBox");
            }

            AdornedTextBox = adornedTextBox;
            // Mouse input passes through the overlay to the control beneath it.
            IsHitTestVisible = false;

            _watermark = new TextBlock
                {
                    Text = watermarkText,
                    FontFamily = adornedTextBox.FontFamily,
                    FontSize = adornedTextBox.FontSize,
                    FontStretch = adornedTextBox.FontStretch,
                    FontStyle = adornedTextBox.FontStyle,
                    FontWeight = adornedTextBox.FontWeight,
                    Foreground = adornedTextBox.Foreground,
                    Opacity = .4,
                    // if the text wont fit, just trim it
                    TextTrimming = TextTrimming.CharacterEllipsis
                };

            // The control may not be laid out yet at this point, so ActualWidth and ActualHeight
            // can still be 0 until a later resize.
            ResizeWatermark();
        }

        #region Overrides

        protected override Size MeasureOverride(Size constraint)
        {
            _watermark.Measure(constraint);

            return _watermark.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The text block fills the whole space given to the adorner.
            _watermark.Arrange(new Rect(finalSize));

            return _watermark.RenderSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index != 0)
            {
                // Only index 0 exists, matching the VisualChildrenCount of 1.
                throw new IndexOutOfRangeException();
            }

            return _watermark;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        #endregion

        /// <summary>
        /// The TextBox or ComboEdit Control for which this Watermark Adorner is applied
        /// </summary>
        public Control AdornedTextBox { get; private set; }

        /// <summary>
        /// Must be called when adorned textbox resized. Set new size of watermark.
        /// </summary>
        public void ResizeWatermark()
        {
            _watermark.Height = AdornedTextBox.ActualHeight;
            _watermark.Width = AdornedTextBox.ActualWidth;
            // Each side adds border and padding, so a border of 1 and a padding of 2 indent the
            // text by 3 and line it up with typed text.
            _watermark.Padding = new Thickness(
                AdornedTextBox.BorderThickness.Left + AdornedTextBox.Padding.Left,
                AdornedTextBox.BorderThickness.Top + AdornedTextBox.Padding.Top,
                AdornedTextBox.BorderThickness.Right + AdornedTextBox.Padding.Right,
                AdornedTextBox.BorderThickness.Bottom + AdornedTextBox.Padding.Bottom);
        }
    }
}
