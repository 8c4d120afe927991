/*
 * Draws an event marker on the time line: a filled, downward-pointing triangle in the event color,
 * with the event text in black above it, kept from running past the line's right end.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ObroRo.CSS.CPRControls.InternalControls;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic.TimeLineElements
{
  internal sealed class TimeLineEventElement : CPRPeriodicQuikViewElement
  {
    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }

    public Color Color
    {
      get { return _color; }
      set { _color = value; }
    }

    public override void Draw(Graphics gr, CprIconFactory cprIconFactory)
    {
      Color fontColor = Color.Black;

      if (IsVisible())
      {
        float posX = GetElementOffsetX();
        float posY = GetElementOffsetY() + -12;

        using (Brush brush = new SolidBrush(_color))
        {
          // The triangle's tip sits 4 pixels above the element offset, and its 10-pixel-wide top
          // edge sits 12 pixels above it. The bottom point is repeated to close the outline.
          PointF[] points =
            {
              new PointF(posX - 0, posY + 8), // bottom
              new PointF(posX - 5, posY + 0), // left
              new PointF(posX + 5, posY + 0), // right
              new PointF(posX - 0, posY + 8) // bottom
            };
          // The caller's smoothing mode is restored after the fill, so elements drawn later keep
          // the caller's setting.
          SmoothingMode tmpSm = gr.SmoothingMode;
          gr.SmoothingMode = SmoothingMode.HighQuality;
          gr.FillPolygon(brush, points);
          gr.SmoothingMode = tmpSm;
        }

        using (Brush brush = new SolidBrush(fontColor))
        using (Font font = new Font("Arial", 9.339f, GraphicsUnit.Pixel))
        {
          CPRLabel label = new CPRLabel {Text = _text};
          label.CalculateClientRectangle(new Point((int) posX, (int) posY + -14), gr, font);
          // Shifts the label left so its right edge ends at _lineWidth. With a width of 300, a
          // label 40 pixels wide at x 280 moves to x 260.
          if (label.X + label.Width > _lineWidth)
          {
            label.X = _lineWidth - label.Width;
          }

          label.Draw(gr, font, brush);
        }
      }
    }

    /// <summary>
    /// Event text
    /// </summary>
    private string _text = string.Empty;

    /// <summary>
    /// Event color
    /// </summary>
    private Color _color = Color.Black;
  }
}
