/*
 * Draws an AED analysis event on the time line. Each subinterval becomes a gold bar with a dark
 * gray outline, 7 px high, starting 2 px below the subinterval's Y. When the element is visible,
 * the analysis icon is also drawn above and left of the element offset, with the analysis Number
 * as a label beside it.
 */
using System.Drawing;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic.TimeLineElements
{
    /// <summary>
    /// Visualizes an AED Analysis event in the Periodic Quik View
    /// </summary>
    internal sealed class AEDAnalysisIntervalElement : CPRPeriodicQuikViewIntervalElement
    {
        /// <summary>
        /// Gets or sets the AED Analysis number
        /// </summary>
        public int Number { get; set; }

        /// <inheritdoc />
        public override void Draw(Graphics gr, CprIconFactory cprIconFactory)
        {
            Color typeColor = Color.Gold;
            Color borderColor = Color.DarkGray;
            Color textColor = Color.Black;

            foreach (Subinterval currentInterval in _subintervals)
            {
                const float elementHeight = 7f;
                // The bar spans posY+2 to posY+9, inside the band that the compression hatch
                // covers.
                float posY = currentInterval.posY + 2;

                float elementWidth = currentInterval.endPosX - currentInterval.startPosX;
                // The pen and brush are created and disposed for each subinterval.
                using (Pen borderPen = new Pen(borderColor))
                using (Brush areaBrush = new SolidBrush(typeColor))
                {
                    gr.FillRectangle(areaBrush, currentInterval.startPosX, posY, elementWidth, elementHeight);
                    gr.DrawRectangle(borderPen, currentInterval.startPosX, posY, elementWidth, elementHeight);
                }
            }

            if (IsVisible())
            {
                // For example, an element offset of (100, 50) puts the 11×12 icon at (92, 36).
                float posX = GetElementOffsetX() - 8;
                float posY = GetElementOffsetY() - 14;

                const float arrowHeight = 12;
                const float arrowWidth = 11;

                Bitmap icon = cprIconFactory.Analysis;
                DrawIcon(gr, icon, posX, posY, arrowWidth, arrowHeight);

                using (Brush textBrush = new SolidBrush(textColor))
                using (Font font = new Font("Arial", 9.339f, GraphicsUnit.Pixel))
                {
                    // The label shows the plain integer Number.
                    InternalControls.CPRLabel label = new InternalControls.CPRLabel
                                                          {
                                                              Text =
                                                                  Number
                                                                  .
                                                                  ToString
                                                                  (
                                                                  )
                                                          };

                    // The label starts one pixel inside the icon's right edge. In the example
                    // above, the icon at x = 92 puts the label at (102, 36).
                    label.CalculateClientRectangle(
                        new Point((int)posX + (int)arrowWidth - 1, (int)posY), gr, font);
                    label.Draw(gr, font, textBrush);
                }
            }
        }
    }
}
