using System.Drawing;
using ObroRo.CSS.CPRControls.InternalControls;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic.TimeLineElements
{
    /// <summary>
    /// An operator (device) annotation: a short mark over the time line with the annotation
    /// number beside it, drawn only while DisaplayAnnotation is set.
    /// </summary>
    internal sealed class OperatorAnnotationElement : CPRPeriodicQuikViewElement
    {
        public int Number { get; set; }

        public bool DisaplayAnnotation { get; set; }

        public override void Draw(Graphics gr, CprIconFactory cprIconFactory)
        {
            if (IsVisible() && DisaplayAnnotation)
            {
                float posX = GetElementOffsetX();
                float posY = GetElementOffsetY() - 13;

                using (var pen = new Pen(Color.Black))
                using (Brush brush = new SolidBrush(Color.Black))
                using (Font font = new Font("Arial", 9.339f, GraphicsUnit.Pixel))
                {
                    gr.DrawLine(pen, posX, posY, posX, posY + 12);
                    var label = new CPRLabel {Text = Number.ToString()};
                    label.CalculateClientRectangle(new Point((int) posX + 2, (int) posY), gr, font);
                    label.Draw(gr, font, brush);
                }
            }
        }
    }
}
