using System;
using System.Drawing;

namespace ObroRo.CSS.CPRControls.InternalControls
{
    /// <summary>
    /// This class is a lightweight, label-like text element that is drawn directly
    /// on a Graphics surface. It has the ability to give indication that it would
    /// not be able to draw its text in its entirety, by drawing ellipsis in the end of 
    /// the text, in such a case. 
    /// </summary>
    internal class CPRLabel
    {
        private Rectangle _clientRect    = new Rectangle(0, 0, 1, 1); 
        private string _text             = string.Empty;
        private ContentAlignment _alignment = ContentAlignment.TopLeft;

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public Rectangle ClientRectangle
        {
            get { return _clientRect; }
            set { _clientRect = value; }
        }

        public ContentAlignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }

        public int X
        {
            get { return _clientRect.X; }
            set { _clientRect.X = value; }
        }

        public int Y
        {
            get { return _clientRect.Y; }
            set { _clientRect.Y = value; }
        }

        public int Width
        {
            get { return _clientRect.Width; }
            set { _clientRect.Width = value; }
        }

        public int Height
        {
            get { return _clientRect.Height; }
            set { _clientRect.Height = value; }
        }

        public void CalculateClientRectangle(Point position, Graphics gr, Font font)
        {
            _clientRect.Location = position;
            _clientRect.Size = Measure(gr, font);
        }

        public Size Measure(Graphics gr, Font font)
        {
            // Rounds both sides up so the measured size never falls short of the drawn text; for
            // example, 40.2 × 13.6 becomes 41 × 14.
            SizeF sz = gr.MeasureString(_text, font, _clientRect.Location, StringFormat.GenericDefault);
            Size r = new Size((int)Math.Ceiling(sz.Width), (int)Math.Ceiling(sz.Height));

            return r;
        }

        public bool IsEnoughSpaceForDrawing(Graphics gr, Font font)
        {
            Size sz = Measure(gr, font);

            // The text fits only if it fits in both directions; a size exactly equal to the
            // rectangle counts as fitting.
            return (sz.Height <= _clientRect.Height) && (!(sz.Width > _clientRect.Width));
        }

        public void DrawWithEllipsis(Graphics gr, Font font, Brush brush)
        {
            if (IsEnoughSpaceForDrawing(gr, font))
            {
                Draw(gr, font, brush);
            }
            else
            {
                // When empty text does not fit, nothing is drawn at all.
                if (_text.Length > 0)
                {
                    // This gives wrong results when the first character is the first char
                    // of a dubble-char letter. However, this is such an infrequent case,
                    // that we don't have to worry about it. 
                    string txt = _text.Substring(0, 1);
                    txt += "…";      // Don't understand, but standard Ellipsis display incorrectly! 
                    // The shortened text is always placed at the left edge, whatever the
                    // alignment; vertical alignment still applies.
                    DrawInternal(gr, font, brush, txt, true);
                }
            }
        }

        public void Draw(Graphics gr, Font font, Brush brush)
        {
            DrawInternal(gr, font, brush, _text, false);
        }

        private void DrawInternal(Graphics gr, Font font, Brush brush, string textToDraw, bool noHorizontalAlignment)
        {
            Rectangle rect = _clientRect;
            Size sz;
            
            sz = new Size();
            // This uses round-to-nearest rather than the ceiling used by Measure, so this size can
            // be a pixel smaller than Measure's.
            SizeF sf = gr.MeasureString(textToDraw, font);
            sz.Width = (int) Math.Round(sf.Width);
            sz.Height = (int) Math.Round(sf.Height);

            // Decide the Y location depending on the alignment
            switch(_alignment)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    // Integer division drops the remainder; for example, height 20 and text 13
                    // give an offset of 3. Text taller than the area gives a negative offset, so
                    // the text starts above the area and gets clipped. Top alignments leave Y
                    // unchanged.
                    rect.Y += (rect.Height - sz.Height) / 2;
                    rect.Height = sz.Height;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    rect.Y += rect.Height - sz.Height;
                    rect.Height = sz.Height;
                    break;
            }

            // Decide the X location depending on the alignment
            if (!noHorizontalAlignment)
            {
                switch (_alignment)
                {
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.TopCenter:
                        // Left alignments fall through unchanged. Text wider than the area starts
                        // left of it.
                        rect.X += (rect.Width - sz.Width) / 2;
                        rect.Width = sz.Width;
                        break;
                    case ContentAlignment.BottomRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.TopRight:
                        rect.X += rect.Width - sz.Width;
                        rect.Width = sz.Width;
                        break;
                }
            }

            // The clip is the full label area, not the aligned rect, so overflow is cut exactly at
            // the label bounds.
            using (Region region = new Region(_clientRect))
            {
                Region oldRegion = gr.Clip;
                gr.Clip = region;
                gr.DrawString(textToDraw, font, brush, rect.Location);
                // Restores the caller's clip so later drawing on the same Graphics is not limited
                // to this label.
                gr.Clip = oldRegion;
            }
        }
    }
}
