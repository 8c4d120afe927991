using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ObroRo.CodeStat.Reports.Reports.Abstract
{
    /// <summary>
    /// Container that stacks its child lines vertically. Objects are added to the current (last)
    /// line, and measuring and drawing happen in inches.
    /// </summary>
    internal class DocumentSection : RenderObject
    {
        /// <summary>
        /// Starts at -1 so the AddLine call in the constructor makes it 0. Add therefore always has
        /// a line to write into.
        /// </summary>
        private int _currentLine = -1;

        public DocumentSection(float width)
            : this(PointF.Empty, width)
        {
        }

        //! <summary>
        //! Konstruktor für den Abschnitt des Berichts 
        //! </summary>
        //! <param name="location">Abschnittsposition</param> 
        //! <param name="width">Abschnittsbreite</param> 
        public DocumentSection(PointF location, float width)
            : this(location, new SizeF(width, 0))
        {
        }

        public DocumentSection(PointF location, SizeF size)
            : base(location, size)
        {
            ShowBorder = false;
            Hidden = false;
            AddLine();
        }

        public bool ShowBorder { get; set; }

        /// <summary>
        /// Rendern der Abschnitts des Berichts
        /// </summary>
        /// <param name="graphics">Kontext zum zeichnen</param>
        public override void Draw(Graphics graphics)
        {
            // unsichtbaren Objekten nicht rendern
            if (Hidden)
            {
                return;
            }

            // The page unit is switched to inches for the children and restored at the end. The
            // hidden case returns before changing it.
            var old = graphics.PageUnit;
            graphics.PageUnit = GraphicsUnit.Inch;

            // grafik-Verschiebung 
            graphics.TranslateTransform(Location.X, Location.Y);
            // Children draw inside a container, so state changes they make are undone at
            // EndContainer. The translation applied before it still holds for the border.
            GraphicsContainer cont = graphics.BeginContainer();

            foreach (RenderObject child in Childs)
            {
                child.Draw(graphics);                     
            }

            graphics.EndContainer(cont);

            // visuelle Darstellung des Grenzes 
            if (ShowBorder)
            {
                // A 0.001 inch pen draws a hairline border at the section's measured size.
                using (var rendPen = new Pen(Brushes.Black, 0.001f))                
{ graphics.DrawRectangle(rendPen, 0, 0, Size.Width, Size.Height);			}             
            }

            // Grafik-Transformation setzen zurück
            graphics.ResetTransform();
            // ResetTransform above cleared the whole world transform, including any the caller had
            // set. Only the page unit is restored.
            graphics.PageUnit = old;
        }

        /// <summary>
        /// Berechnen des Abschnitts-Größe
        /// </summary>
        /// <param name="graphics">Kontext zum zeichnen</param>
        public override void Measure(Graphics graphics)
        {
            // unsichtbaren Objekten nicht messen zu 
            if (Hidden)
            {
                return;
            }

            var old = graphics.PageUnit;
            graphics.PageUnit = GraphicsUnit.Inch;

            float y = 0;
            foreach (RenderObject child in Childs)
            {
                child.Location = new PointF(0, y);

                // Messen des childs-Groesse 
                child.Measure(graphics);
                y = child.Size.Height + child.Location.Y;
                // Height only grows. A preset larger height is kept, and re-measuring never
                // shrinks it.
                Size = new SizeF(Size.Width, Math.Max(Size.Height, y));
            }

            graphics.PageUnit = old;
        }

        /// <summary>
        /// Fügen Sie die Linie für den aktuellen Abschnitt
        /// </summary>
        /// <param name="renderObject">RenderObject</param> 
        public void Add(RenderObject renderObject)
        {
            // Adds to the line most recently created by AddLine, not to the section itself.
            Childs[_currentLine].Childs.Add(renderObject);
        }

        /// <summary>
        /// Hinzufügen von neuen Linien für den aktuellen Abschnitt
        /// </summary>
        public void AddLine()
        {
            Childs.Add(new DocumentLine());
            _currentLine++;
        }
    }
}
