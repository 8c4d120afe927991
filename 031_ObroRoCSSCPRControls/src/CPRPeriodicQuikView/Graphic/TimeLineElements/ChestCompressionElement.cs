/*
 * Draws a chest compression as a red vertical line, 11 pixels long, starting one pixel below the
 * element offset. An offset y of 20 gives a line from 21 to 32.
 */
using System.Drawing;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic.TimeLineElements
{
  internal sealed class ChestCompressionElement : CPRPeriodicQuikViewElement
  {
    public override void Draw(Graphics gr, CprIconFactory cprIconFactory)
    {
      // Compression line
      Color fontColour = Color.Red;

      if (IsVisible())
      {
        float posX = GetElementOffsetX();
        float posY = GetElementOffsetY() + 1;
        using (Pen pen = new Pen(fontColour))
        {
          gr.DrawLine(pen, posX, posY, posX, posY + 11);
        }
      }
    }
  }
}
