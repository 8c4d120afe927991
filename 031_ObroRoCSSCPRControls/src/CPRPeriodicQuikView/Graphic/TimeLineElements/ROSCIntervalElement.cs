/*
 * Draws an ROSC event as a light green bar with a dark gray outline, 7 px high, for each
 * subinterval. Unlike the other interval elements, it is placed above the subinterval's Y.
 */
using System.Drawing;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic.TimeLineElements
{
    /// <summary>
    /// Visualizes an ROSC event in the Periodic Quik View
    /// </summary>
    internal sealed class ROSCIntervalElement : CPRPeriodicQuikViewIntervalElement
    {
        /// <inheritdoc />
        public override void Draw(Graphics gr, CprIconFactory cprIconFactory)
        {
            Color typeColor = Color.LightGreen;
            Color borderColor = Color.DarkGray;

            foreach (Subinterval currentInterval in _subintervals)
            {
                const float elementHeight = 7f;
                // Starting 12 px above posY, the bar spans posY-12 to posY-5. It therefore sits
                // clear of the AED and compression bands, which start at or below posY+1.
                float posY = currentInterval.posY - 12;

                float elementWidth = currentInterval.endPosX - currentInterval.startPosX;
                // The pen and brush are created and disposed for each subinterval, and the fill is
                // drawn before the outline so the border stays visible.
                using (Pen borderPen = new Pen(borderColor))
                using (Brush areaBrush = new SolidBrush(typeColor))
                {
                    gr.FillRectangle(areaBrush, currentInterval.startPosX, posY, elementWidth, elementHeight);
                    gr.DrawRectangle(borderPen, currentInterval.startPosX, posY, elementWidth, elementHeight);
                }
            }
        }
    }
}
