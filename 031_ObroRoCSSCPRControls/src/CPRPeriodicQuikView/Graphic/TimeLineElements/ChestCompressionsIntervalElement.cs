/*
 * Draws a chest compressions event by filling each subinterval with a 50% red hatch, 11 px high,
 * starting 1 px below its Y. The hatch background is transparent, so anything drawn beneath the
 * band stays partly visible.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic.TimeLineElements
{
    /// <summary>
    /// Visualizes a CPR Compressions event in the Periodic Quik View
    /// </summary>
    internal sealed class ChestCompressionsIntervalElement : CPRPeriodicQuikViewIntervalElement
    {
        /// <inheritdoc />
        public override void Draw(Graphics gr, CprIconFactory cprIconFactory)
        {
            Color typeColor = Color.Red;

            foreach (Subinterval currentInterval in _subintervals)
            {
                const float elementHeight = 11f;
                float posY = currentInterval.posY + 1;

                // One hatch brush is created and disposed for each subinterval.
                using (Brush areaBrush = new HatchBrush(HatchStyle.Percent50, typeColor, Color.Transparent))
                {
                    // The width is end X minus start X, measured in the same pixel coordinates as
                    // the subinterval positions.
                    float elementWidth = currentInterval.endPosX - currentInterval.startPosX;
                    gr.FillRectangle(areaBrush, currentInterval.startPosX, posY, elementWidth, elementHeight);
                }
            }
        }
    }
}
