using System;
using System.Drawing;

namespace ObroRo.CodeStat.Reports.Reports.Abstract
{
    /// <summary>
    /// Klasse zu bilden Linien im Bericht.
    /// </summary>
    internal class RenderLine : RenderObject
    {
        /// <summary>
        /// Init ledige RenderLine-Instanz
        /// </summary>
        public RenderLine(PointF startPoint, PointF endPoint)
            : base(new PointF(startPoint.X, startPoint.Y > endPoint.Y ? startPoint.Y : endPoint.Y),
              new SizeF(Math.Abs(startPoint.X - endPoint.X), Math.Abs(startPoint.Y - endPoint.Y)))
        {
            // The base location takes the start X and the larger of the two Y values; the size is
            // the absolute difference. E.g. start (1, 2) and end (3, 5) give location (1, 5) and
            // size 2 by 3.
            EndPoint = endPoint;
            StartPoint = startPoint;
        }

        /// <summary>
        /// Position des Linie-Endpunktes
        /// </summary>
        public PointF EndPoint { get; private set; }

        /// <summary>
        /// Position des Linie-Startpunktes
        /// </summary>
        public PointF StartPoint { get; private set; }

        /// <summary>
        /// Rendering Linie-Objekten
        /// </summary>
        /// <param name="graphics">Kontext zum zeichnen</param>
        public override void Draw(Graphics graphics)
        {
            // unsichtbaren Objekten nicht rendern
            if (Hidden)
            {
                return;
            }

            // Drawn in inches. Afterwards the transform is reset, which clears any transform the
            // caller had set, and the page unit is restored.
            graphics.TranslateTransform(Location.X, Location.Y);
            var oldPageUnit = graphics.PageUnit;
            graphics.PageUnit = GraphicsUnit.Inch;
            graphics.DrawLine(new Pen(Brushes.Black, 0.001f),
                new PointF(StartPoint.X - Location.X, StartPoint.Y - Location.Y),
                new PointF(EndPoint.X - Location.X, EndPoint.Y - Location.Y));
            graphics.PageUnit = oldPageUnit;
            graphics.ResetTransform();
        }
    }
}
