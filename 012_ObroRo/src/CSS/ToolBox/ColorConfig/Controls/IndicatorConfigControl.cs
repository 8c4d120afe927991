/*
 * Lead configuration control whose preview shows indicator rectangles instead of a waveform. It
 * reuses the base group box, color button and dialog flow. It overrides GetActiveColor and
 * OnColorSelect so the dialog edits IndicatorColor and raises IndicatorColorChanged. It also
 * overrides PanelPreviewPaint to draw background, rectangles and grid, with the rectangle layout
 * chosen by LeadType read as ExtendedLeadType.
 */
using System;
using System.Drawing;

namespace ObroRo.CSS.ToolBox.ColorConfig.Controls
{
    internal partial class IndicatorConfigControl : LeadConfigControl
    {
        private Color _indicatorColor;

        /// <summary>
        /// Raised with the new color after a dialog OK, before the base OnSettingChange; this class
        /// never raises the base OnLeadColorChange.
        /// </summary>
        public event ColorChangeHandler IndicatorColorChanged;

        protected override void PanelPreviewPaint(Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            DrawBackground(e.Graphics, _backColor);
            // For every type except NotReadyForLead the grid is drawn over the rectangles; for
            // NotReadyForLead the rectangles are drawn last and cover the grid.
            if ((ExtendedLeadType)LeadType != ExtendedLeadType.NotReadyForLead)
            {
                DrawLines(e.Graphics, IndicatorColor);
                DrawGrid(e.Graphics, GridColor);
            }
            else
            {
                DrawGrid(e.Graphics, GridColor);
                DrawLines(e.Graphics, IndicatorColor);
            }
        }

        /// <summary>
        /// Hides the base property of the same name: setting it here only stores the value, without
        /// recoloring the button or repainting the preview.
        /// </summary>
        public Color WaveformColor
        {
            get
            {
                return _waveformColor;
            }

            set
            {
                _waveformColor = value;
            }
        }

        public Color IndicatorColor
        {
            get
            {
                return _indicatorColor;
            }

            set
            {
                // Keeps the color button in step with the new color and requests a repaint of the
                // preview.
                _indicatorColor = value;
                SetButtonColor(_indicatorColor);
                InvalidatePanel();
            }
        }

        protected void DrawLines(Graphics graphics, Color indicatorColor)
        {
            Rectangle clientRect = panelPreview.ClientRectangle;
            RectangleF[] rects;

            // Rectangles scale with the panel width (and height for TargetZone); e.g. width 200
            // puts the PauseIndicator bars at x=30 (28 wide) and x=150 (34 wide), both 29 high
            // from y=1.
            switch ((ExtendedLeadType)LeadType)
            {
                case ExtendedLeadType.PauseIndicator:
                    rects = new RectangleF[]
                    {
                        new RectangleF(clientRect.Width * 0.15f, 1, clientRect.Width * 0.14f, 29),
                        new RectangleF(clientRect.Width * 0.75f, 1, clientRect.Width * 0.17f, 29),
                    };
                    break;
                // One band spanning the width minus a 1-pixel margin on each side, starting a
                // quarter of the way down and 36% of the height tall.
                case ExtendedLeadType.TargetZone:
                    rects = new[]
                    {
                        new RectangleF(1, clientRect.Height * 0.25f, clientRect.Width - 2, clientRect.Height * 0.36f),
                    };
                    break;
                // Any other type gets six thin bars, 10 pixels high at y=10, placed at fixed
                // fractions of the width.
                default:
                    rects = new[]
                    {
                        new RectangleF(clientRect.Width * 0.10f, 10, clientRect.Width * 0.02f, 10),
                        new RectangleF(clientRect.Width * 0.20f, 10, clientRect.Width * 0.04f, 10),
                        new RectangleF(clientRect.Width * 0.30f, 10, clientRect.Width * 0.08f, 10),
                        new RectangleF(clientRect.Width * 0.50f, 10, clientRect.Width * 0.01f, 10),
                        new RectangleF(clientRect.Width * 0.70f, 10, clientRect.Width * 0.03f, 10),
                        new RectangleF(clientRect.Width * 0.85f, 10, clientRect.Width * 0.06f, 10),
                    };
                    break;
            }

            using (SolidBrush solidBrush = new SolidBrush(indicatorColor))
            {
                graphics.FillRectangles(solidBrush, rects);
            }
        }

        /// <summary>
        /// Seeds the color dialog with the indicator color rather than the waveform color.
        /// </summary>
        protected override Color GetActiveColor()
        {
            return _indicatorColor;
        }

        protected override void OnColorSelect(Color newColor)
        {
            IndicatorColor = newColor;
            if (IndicatorColorChanged != null)
            {
                IndicatorColorChanged(newColor);
            }

            RaiseOnSettingChange();
        }
    }
}
