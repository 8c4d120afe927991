/*
 * Draws a shock marker: the shock icon from the icon factory, with the shock number beside it
 * unless the shock was entered by the user.
 */
using System.Drawing;
using ObroRo.CSS.CPRControls.InternalControls;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic.TimeLineElements
{
  internal sealed class ShockElement : CPRPeriodicQuikViewElement
  {
    private int _number;
    private bool _userEntered;

    public int Number
    {
      get { return _number; }
      set { _number = value; }
    }

    public bool UserEntered
    {
      get { return _userEntered; }
      set { _userEntered = value; }
    }

    public override void Draw(Graphics gr, CprIconFactory cprIconFactory)
    {
      Color fontColor = Color.Black;

      if (IsVisible())
      {
        const float width = 8;
        // The icon is 8 by 13 pixels and sits 3 pixels left of and 13 pixels above the element
        // offset. For an offset of (50, 30), the icon starts at (47, 17) and the number label at
        // (54, 17).
        float posX = GetElementOffsetX() - 3;
        float posY = GetElementOffsetY() - 13;

        Bitmap icon = cprIconFactory.Shock;
        DrawIcon(gr, icon, posX, posY, width, 13);

        if (!_userEntered)
        {
          using (Brush brush = new SolidBrush(fontColor))
          using (Font font = new Font("Arial", 9.339f, GraphicsUnit.Pixel))
          {
            CPRLabel label = new CPRLabel {Text = _number.ToString()};
            label.CalculateClientRectangle(new Point((int) posX + 7, (int) posY), gr, font);
            label.Draw(gr, font, brush);
          }
        }
      }
    }
  }
}
