/*
 * Draws an interval element as a dashed black line, 2 pixels wide, across each cached subinterval
 * from its start X to its end X at the subinterval's Y.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic.TimeLineElements
{
    internal sealed class NonImpedanceIntervalElement : CPRPeriodicQuikViewIntervalElement
    {
        #region CPRPeriodicQuikViewElement Members

        public override void Draw(Graphics gr, CprIconFactory cprIconFactory)
        {
            using (var brush = new Pen(Color.Black, 2.0f))
            {
                brush.DashStyle = DashStyle.Custom;
                // Dash lengths are measured in pen widths, so dividing by the width of 2 gives
                // dashes and gaps 4 pixels long.
                brush.DashPattern = new[] { 4.0f / brush.Width, 4.0f / brush.Width };
                foreach (Subinterval subIntrv in _subintervals)
                {
                    float y = subIntrv.posY;
                    gr.DrawLine(brush, subIntrv.startPosX, y, subIntrv.endPosX, y);
                }
            }
        }

        #endregion
    }
}
