/*
 * Draws a ventilation mark as a blue caret, but only while the cached visibility is set. Its apex
 * sits 13 pixels above the element's line, and its legs reach 3 pixels to each side and 12 pixels
 * down.
 */
using System.Drawing;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic.TimeLineElements
{
    internal sealed class VentilationElement : CPRPeriodicQuikViewElement
    {
        public override void Draw(Graphics gr, CprIconFactory cprIconFactory)
        {
            var color = Color.Blue;

            if (IsVisible())
            {
                float x1 = GetElementOffsetX(), x0 = x1 - 3, x2 = x1 + 3;
                var y = GetElementOffsetY() - 13;

                using (var pen = new Pen(color))
                {
                    var prevSmoothingMode = gr.SmoothingMode;
                    gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                    gr.DrawLine(pen, x1, y, x0, y + 12);
                    gr.DrawLine(pen, x1, y, x2, y + 12);

                    // Restores the previous smoothing mode so later drawing on the same Graphics
                    // is not affected.
                    gr.SmoothingMode = prevSmoothingMode;
                }
            }
        }
    }
}
