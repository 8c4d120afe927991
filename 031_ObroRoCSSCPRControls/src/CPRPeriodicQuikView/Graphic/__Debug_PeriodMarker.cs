using System.Drawing;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic
{
  /// <summary>
  /// DEBUG PURPOSE ONLY: element used to visualise boundaries of periodic interval
  /// </summary>
  internal sealed class __Debug_PeriodMarker : CPRPeriodicQuikViewIntervalElement
  {
    public override void Draw(Graphics gr, CprIconFactory cprIconFactory)
    {
      // Draw interval as green line + 4
      Color lineColor = Color.YellowGreen;

      foreach (Subinterval i in _subintervals)
      {
        // Drawn 4 px below the subinterval's y so it stays apart from the valid-data line drawn at
        // y+0.
        float posY = i.posY + 4;
        using (Pen pen = new Pen(lineColor))
        {
          gr.DrawLine(pen, i.startPosX, posY, i.endPosX, posY);
        }
      }
    }
  }
}
