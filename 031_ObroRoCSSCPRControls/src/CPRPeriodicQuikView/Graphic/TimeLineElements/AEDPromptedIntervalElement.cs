using System.Drawing;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView.Graphic.TimeLineElements
{
    /// <summary>
    /// Visualizes a prompted AED event in the Periodic Quik View
    /// </summary>
    internal sealed class AEDPromptedIntervalElement : CPRPeriodicQuikViewIntervalElement
    {
        /// <inheritdoc />
        public override void Draw(Graphics gr, CprIconFactory cprIconFactory)
        {
            Color typeColor = Color.Red;

            const float elementHeight = 4f;

            foreach (Subinterval currentInterval in _subintervals)
            {
                // The offset reuses the elementHeight constant, so changing that constant also
                // moves the line.
                float posY = currentInterval.posY + elementHeight;

                using (Pen graphPen = new Pen(typeColor, 2))
                {
                    gr.DrawLine(graphPen, currentInterval.startPosX, posY, currentInterval.endPosX, posY);
                }
            }
        }
    }
}
