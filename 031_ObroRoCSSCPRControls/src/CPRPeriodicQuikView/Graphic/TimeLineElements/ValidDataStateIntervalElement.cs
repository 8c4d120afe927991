/*
 * Draws each subinterval prepared by the base class as a 2-pixel black horizontal line at its y
 * position, from its start x to its end x.
 */
using System.Drawing;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic.TimeLineElements
{
  internal sealed class ValidDataStateIntervalElement : CPRPeriodicQuikViewIntervalElement
  {
    public override void Draw(Graphics gr, CprIconFactory cprIconFactory)
    {
      Color lineColor = Color.Black;

      foreach (Subinterval i in _subintervals)
      {
        float posY = i.posY + 0;
        using (Pen pen = new Pen(lineColor, 2))
        {
          gr.DrawLine(pen, i.startPosX, posY, i.endPosX, posY);
        }
      }
    }
  }
}
