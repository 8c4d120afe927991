using ObroRo.CSS.Renderer.ComTypes;
using ObroRo.CSS.Renderer.Wrappers;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using ComGraphicsUnit = ObroRo.CSS.Renderer.ComTypes.ComGraphicsUnit;
using RectangleF = ObroRo.CSS.Renderer.ComTypes.RectangleF;
using SmoothingMode = ObroRo.CSS.Renderer.ComTypes.SmoothingMode;

namespace ObroRo.CSS.Renderer.PdfRenderer
{
    /// <summary>
    /// Class that represents the pdf graphics to render based on the pearl device.
    /// It converts the primitive of CSS to the primitive managed pdf graphics.
    /// </summary>
    public class PdfGraphics : GraphicsBase, IGraphics, IDisposable
    {
        /// <summary>
        /// PDF user space measures one unit as 1/72 inch, so the device reports 72 dots per inch
        /// whatever the screen or page size.
        /// </summary>
        private const float Dpi = 72.0f;
        /// <summary>
        /// Every transform, clip and text routine below reads the scale elements of this object's
        /// matrix, so replacing it through the Graphics setter changes how all of them map
        /// coordinates.
        /// </summary>
        private XGraphics _graphics;

        /// <summary>
        /// The GDI+ graphics behind the PDF drawing, on a 1x1 bitmap with points for units: it measures
        /// wrapped text and keeps the clip that RectVisible tests. Older PDFsharp kept one inside each
        /// XGraphics; PDFsharp 6 has none. Its transform stays the identity, so its clip holds logical
        /// units, and each new page starts it without a clip.
        /// </summary>
        private readonly System.Drawing.Graphics _gdiGraphics = System.Drawing.Graphics.FromImage(new Bitmap(1, 1));

        /// <summary>
        /// PDFsharp 6 reads its fonts through a resolver; this one finds the fonts installed on the
        /// machine.
        /// </summary>
        static PdfGraphics()
        {
            GlobalFontSettings.FontResolver = new InstalledFontResolver();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfGraphics"/> class.
        /// created by this constructor
        /// PdfDocument Add page add the page to the doc
        /// and this function return the page object to be passed to create PdfGraphics object
        /// </summary>
        /// <param name="document">
        /// Specifies the PdfDocument object. 
        /// </param>
        /// <param name="pageSize">
        /// Specifies the Pdf page size. 
        /// </param>
        public PdfGraphics(PdfDocument document, PdfPageSize pageSize)
        {
            // Each instance adds one new page to the document. The size is assigned before
            // XGraphics.FromPdfPage so the drawing surface is created with the final page
            // dimensions.
            var page = document.AddPage();
            
            //Setting Page size
            page.Size = pageSize.ToPdfSharpPageSize();
            _graphics = XGraphics.FromPdfPage(page);
            _gdiGraphics.PageUnit = GraphicsUnit.Point;
            SetSmoothingMode(SmoothingMode.AntiAlias);
            // The property is assigned directly instead of calling SetMapMode, so the transform
            // stays as XGraphics created it until a mapping mode is set.
            MapMode = MappingModes.Point;
        }

        /// <summary>
        /// Clear the entire drawing surface and fills it with the specified color.
        /// NOTE
        /// This method will never be called to a Pdf renderer.
        /// Since Pdf is a document on which zero or more pages are drawn it can never be cleared.
        /// </summary>
        public void Clear(System.Drawing.Color color)
        {
            // Clearing happens only when both axes have unit scale. Under a scaled or mirrored
            // mapping mode the call draws nothing.
            if (1 == _graphics.Transform.GetElements()[ScaleXIndex])
            {
                if (1 == _graphics.Transform.GetElements()[ScaleYIndex])
                {
                    _graphics.DrawRectangle(new XSolidBrush(color.ToXColor()), 0, 0, _graphics.PageSize.Width, _graphics.PageSize.Height);
                }
            }
        }
        
        /// <summary>
        /// Converts the specified <see cref="System.Drawing.Point"/> from device units to logical units.
        /// </summary>
        /// <param name="point">The value to be transformed.</param>
        public override void DevicePtsToLogicPtsPt(ref System.Drawing.Point point)
        {
           // This is the inverse of LogicPtsToDevicePtsPt: remove the viewport offset, then divide
           // by the matrix scale. For example, device X 150 with viewport X 50 and scale 2 gives
           // logical X 50. WindowOrigin is not part of this conversion, and Math.Round sends
           // halves to the even neighbour.
           point.X = (int)Math.Round((point.X - ViewportOrigin.X) / _graphics.Transform.GetElements()[ScaleXIndex]);
           point.Y = (int)Math.Round((point.Y - ViewportOrigin.Y) / _graphics.Transform.GetElements()[ScaleYIndex]);
        }

        /// <summary>
        /// Releases all resources allocated for this PdfGraphics class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // The Disposed flag makes repeated Dispose calls do nothing, so the XGraphics is
            // disposed at most once.
            if (!Disposed)
            {
                if (disposing)
                {
                    // Free other state (managed objects).
                    _graphics.Dispose();
                    _gdiGraphics.Dispose();
                }
                Disposed = true;
            }
        }

        /// <summary>
        /// Draws an arc representing a portion of an ellipse specified by a pair of coordinates,
        /// a width, a height, a start angle, and a sweep angle.
        /// </summary>
        /// <param name="pen">The <see cref="Pen"/> object to draw with.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle that defines the ellipse.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle that defines the ellipse.</param>
        /// <param name="width">The width of the rectangle that defines the ellipse.</param>
        /// <param name="height">The height of the rectangle that defines the ellipse.</param>
        /// <param name="startAngle">The start angle of the arc, in degrees. Measured clockwise from the x-axis.</param>
        /// <param name="sweepAngle">The sweep angle of the arc, in degrees. Positive values measure clockwise from the
        ///     startAngle parameter. Negative values measure counterclockwise from startAngle.</param>
        public override void DrawArc6F(System.Drawing.Pen pen, float x, float y, float width, float height, float startAngle,
                              float sweepAngle)
        {
            // With a negative Y scale (Himetric, Lometric or a mirrored anisotropic window), the
            // logical box runs from y down to y - height. XGraphics draws from y upward, so it is
            // passed y - height. For example, y 1000 and height 200 pass 800, covering 800..1000.
            _graphics.DrawArc(pen.ToXPen(), x, (_graphics.Transform.GetElements()[ScaleYIndex] < 0) ? y - height : y, width, height, startAngle, sweepAngle);
        }

        /// <summary>
        /// Draws an ellipse specified by a bounding rectangle.
        /// </summary>
        /// <param name="pen">The <see cref="Pen"/> object to draw the ellipse with.</param>
        /// <param name="x">The x-coordinate in logical units of the upper-left corner of a bounding rectangle.</param>
        /// <param name="y">The y-coordinate in logical units of the upper-left corner of a bounding rectangle.</param>
        /// <param name="width">The width in logical units of a bounding rectangle.</param>
        /// <param name="height">The height in logical units of a bounding rectangle.</param>
        public override void DrawEllipse4F(Pen pen, float x, float y, float width, float height)
        {
            // This uses the same flipped-axis shift of the bounding box as DrawArc6F.
            _graphics.DrawEllipse(pen.ToXPen(), x, (_graphics.Transform.GetElements()[ScaleYIndex] < 0) ? y - height : y, width, height);
        }

        /* 
         * Return the input and output coordinates back to their normal orientation
         * because [1] doesn't support rectangle scalling with input
         * NOTE : workaround used...
         *        As it is not possible to reverse the pdfsharp
         *        Currently implementing a workaround to reverse the cordinates in the input
         *        and also reversing the output.
         *        so that the output will be draw until it is reversed by the transformation,
         *        as the values are reversed for both input and output the cancellation will
         *        occur at the pdfsharp side and we will get the desired result.
         */
        /// <summary>
        /// Draws an image at the specified location and with the specified size.
        /// <see cref="http://msdn.microsoft.com/en-us/library/ms619343%28y=vs.110%29.aspx" />
        /// </summary>
        /// <param name="image">The <see cref="Image"/> object to draw.</param>
        /// <param name="point">The upper-left corner of the drawn image.</param>
        public void DrawImage(System.Drawing.Image image, Point point)
        {
            _graphics.DrawImage(image.ToXImage(), point.ToXPoint());
        }

        /// <summary>
        /// Draws an image at the specified location and with the specified size.
        /// </summary>
        /// <param name="hBitmap">The handle of the bitmap to draw.</param>
        /// <param name="point">The upper-left corner of the drawn image.</param>
        public void DrawBitmap(long hBitmap, Point point)
        {
            // FromHbitmap builds a new Image from the GDI handle. The handle is not released here,
            // and casting the long to IntPtr must fit the process pointer size.
            using (var image = System.Drawing.Image.FromHbitmap((IntPtr)hBitmap))
            {
                DrawImage(image, point);
            }
        }

        /// <summary>
        /// Draws an image e specific rectangle of it into a parallelogram at a specified location
        /// </summary>
        /// <param name="image">The <see cref="Image"/> object to draw.</param>
        /// <param name="destRect">Specifies the location and size of the drawn image.</param>
        /// <param name="srcX">The x-coordinate of the upper-left corner of the portion of the source image to draw. </param>
        /// <param name="srcY">The y-coordinate of the upper-left corner of the portion of the source image to draw.</param>
        /// <param name="srcWidth">Width of the portion of the source image to draw.</param>
        /// <param name="srcHeight">Height of the portion of the source image to draw</param>
        /// <param name="srcUnit">
        /// Member of the <see cref="ComGraphicsUnit"/> object that specifies the units of measure used by the rectangle.
        /// (For this overload, srcx, srcy, srcWidth, and srcHeight also use this unit of measure.)
        /// </param>
        /// <param name="imageAttributes">The <see cref="ImageAttributes"/> object for this image.</param>
        public void DrawImageRectangle(System.Drawing.Image image, System.Drawing.Rectangle destRect, float srcX,
                     float srcY, float srcWidth, float srcHeight,
                     ComGraphicsUnit srcUnit, ImageAttributes imageAttributes)
        {
            // The int casts truncate the source rectangle toward zero, so srcX 10.9 becomes 10 and
            // srcWidth 4.5 becomes 4.
            _graphics.DrawImage(image.ToXImage(), destRect.ToXRect(), new System.Drawing.Rectangle((int)srcX, (int)srcY, (int)srcWidth, (int)srcHeight).ToXRect(), srcUnit.ToXGraphicsUnit());
        }

        /// <summary>
        /// Draws an image e specific rectangle of it into a parallelogram at a specified location
        /// </summary>
        /// <param name="image">The <see cref="Image"/> object to draw.</param>
        /// <param name="destRect">Specifies the location and size of the drawn image.</param>
        /// <param name="srcX">The x-coordinate of the upper-left corner of the portion of the source image to draw. </param>
        /// <param name="srcY">The y-coordinate of the upper-left corner of the portion of the source image to draw.</param>
        /// <param name="srcWidth">Width of the portion of the source image to draw.</param>
        /// <param name="srcHeight">Height of the portion of the source image to draw</param>
        /// <param name="srcUnit">
        /// Member of the <see cref="ComGraphicsUnit"/> object that specifies the units of measure used by the rectangle.
        /// (For this overload, srcx, srcy, srcWidth, and srcHeight also use this unit of measure.) 
        /// </param>
        public void DrawImageRectangleF(System.Drawing.Image image, RectangleF destRect, float srcX,
                     float srcY, float srcWidth, float srcHeight,
                     ComGraphicsUnit srcUnit)
        {
            // This overload keeps fractional source and destination coordinates.
            _graphics.DrawImage(image.ToXImage(), destRect.ToRectangleF().ToXRect(), new RectangleF(srcX, srcY, srcWidth, srcHeight).ToRectangleF().ToXRect(), srcUnit.ToXGraphicsUnit());
        }

        /// <summary>
        /// Draws a line that connects the two points specified by the coordinate pairs.
        /// </summary>
        /// <param name="pen">The Pen object that determines the color, width and style of the line. </param>
        /// <param name="pt1">The first specified point .</param>
        /// <param name="pt2">The second specified point.</param>
        public void DrawLine2Pt(Pen pen, Point pt1, Point pt2)
        {
            _graphics.DrawLine(pen.ToXPen(), pt1.ToXPoint(), pt2.ToXPoint());
        }

        /// <summary>
        /// Draws a line connecting two PointF structures.
        /// </summary>
        /// <param name="pen">The Pen that determines the color, width, and style of the line.</param>
        /// <param name="pt1">The PointF structure that represents the first point to connect. </param>
        /// <param name="pt2">The PointF structure that represents the second point to connect.</param>
        public void DrawLine2Ptf(Pen pen, PointF pt1, PointF pt2)
        {
            _graphics.DrawLine(pen.ToXPen(), pt1.ToXPoint(), pt2.ToXPoint());
        }

        /// <summary>
        /// Draws a line that connects the two points specified by the coordinate pairs.
        /// </summary>
        /// <param name="pen">The Pen object that determines the color, width, and style of the line.</param>
        /// <param name="x1">The x-coordinate of the first point.</param>
        /// <param name="y1">The y-coordinate of the first point.</param>
        /// <param name="x2">The x-coordinate of the second point.</param>
        /// <param name="y2">The y-coordinate of the second point.</param>
        public void DrawLine4F(Pen pen, float x1, float y1, float x2, float y2)
        {
            _graphics.DrawLine(pen.ToXPen(), x1, y1, x2, y2);
        }

        /// <summary>
        /// Draws a line that connects the two points specified by the coordinate pairs.
        /// </summary>
        /// <param name="pen">The Pen object that determines the color, width, and style of the line.</param>
        /// <param name="x1">The x-coordinate of the first point.</param>
        /// <param name="y1">The y-coordinate of the first point.</param>
        /// <param name="x2">The x-coordinate of the second point.</param>
        /// <param name="y2">The y-coordinate of the second point.</param>
        public override void DrawLine4I(System.Drawing.Pen pen, int x1, int y1, int x2, int y2)
        {
            _graphics.DrawLine(pen.ToXPen(), x1, y1, x2, y2);
        }

        /// <summary>
        /// Provides Device specific implementation of DrawLines to draw a series of connected line segments 
        /// using an array of System.Drawing.Point structures.
        /// </summary>
        /// <param name="pen">The Pen that determines the color, width, and style of the line.</param>
        /// <param name="points">Array of System.Drawing.Point structures that represent the points to connect.</param>
        protected override void DrawLines(System.Drawing.Pen pen, Point[] points)
        {
            _graphics.DrawLines(pen.ToXPen(), points.ToXPoints());
        }

        /// <summary>
        /// Provides Device specific implementation of DrawLines to draw a series of connected line segments 
        /// using an array of System.Drawing.PointF structures.
        /// </summary>
        /// <param name="pen">The Pen that determines the color, width, and style of the line.</param>
        /// <param name="points">Array of System.Drawing.PointF structures that represent the points to connect.</param>
        protected override void DrawLines(System.Drawing.Pen pen, PointF[] points)
        {
            _graphics.DrawLines(pen.ToXPen(), points.ToXPoints());
        }

        /// <summary>
        /// Draws the series of line segments connected with each other.
        /// </summary>
        /// <param name="pen">The <see cref="Pen"/> object that determines the color, width and height of the path.
        /// </param>
        /// <param name="path">The <see cref="GraphicsPath"/> object to draw.</param>
        public void DrawPath(System.Drawing.Pen pen, GraphicsPath path)
        {
            // The path is rebuilt from its points, point types and fill mode, so curves, subpaths
            // and closures carry over. Each point is mapped by the matrix directly, so no
            // flipped-axis shift is needed here.
            _graphics.DrawPath(pen.ToXPen(), path.ToXGraphicsPath());
        }

        /// <summary>
        /// Draws a pie-shaped region  specified by a pair of coordinates, a width, a height,
        /// a start angle & vertices.
        /// </summary>
        /// <param name="pen">The <see cref="Pen"/> object to draw with.</param>
        /// <param name="x">The y-coordinate of the upper-left corner of the rectangle that defines the ellipse.</param>
        /// <param name="y">The x-coordinate of the upper-left corner of the rectangle that defines the ellipse.</param>
        /// <param name="width">The width of the rectangle that defines the ellipse.</param>
        /// <param name="height">The height of the rectangle that defines the ellipse.</param>
        /// <param name="startAngle">The start angle of the arc, in degrees. Measured clockwise from the x-axis.</param>
        /// <param name="sweepAngle">The sweep angle of the arc, in degrees. Positive values measure clockwise from the
        ///     startAngle parameter. Negative values measure counterclockwise from startAngle.</param>
        public override void DrawPie6F(Pen pen, float x, float y, float width, float height,
                               float startAngle, float sweepAngle)
        {
            // This uses the same flipped-axis shift of the bounding box as DrawArc6F.
            _graphics.DrawPie(pen.ToXPen(), x, (_graphics.Transform.GetElements()[ScaleYIndex] < 0) ? y - height : y, width, height, startAngle, sweepAngle);
        }

        /// <summary>
        /// Draws a rectangle specified by a coordinate pair, a width, and a height.
        /// </summary>
        /// <param name="pen">The Pen that determines the color, width, and style of the rectangle.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the rectangle to draw.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the rectangle to draw.</param>
        /// <param name="width">The width in logical units of the rectangle to draw.</param>
        /// <param name="height">The height in logical units of the rectangle to draw.</param>
        public override void DrawRectangle4F(Pen pen, float x, float y, float width, float height)
        {
            // This uses the same flipped-axis shift of the bounding box as DrawArc6F.
            _graphics.DrawRectangle(pen.ToXPen(), x, (_graphics.Transform.GetElements()[ScaleYIndex] < 0) ? y - height : y, width, height);
        }

        /// <summary>
        /// Draws a rectangle specified by a <see cref="Rect"/> structure
        /// </summary>
        /// <param name="pen">The Pen object that determines the color of the curve.</param>
        /// <param name="rect">structure that represents a bounding rectangle for the curve.</param>

        public void DrawRectangleRect(Pen pen, Rect rect)
        {
            // no support to reverse e.g. pen width won't dealed in reverse mode
            // as a workaround stated above this may behave as expected 
            _graphics.DrawRectangle(pen.ToXPen(),
                                    rect.Left,
                                    (_graphics.Transform.GetElements()[ScaleYIndex] < 0) ? rect.Bottom : rect.Top,
                                    Math.Abs(rect.Right - rect.Left),
                                    Math.Abs(rect.Bottom - rect.Top)
                                   );
        }
        
        /// <summary>
        /// Draws the specified text string at the specified location and with the specified format.
        /// where device is the target device(say - printer)
        /// Wherease the other DrawString is targeted to the default device that is monitor
        /// </summary>
        /// <param name="s">The string to draw.</param>
        /// <param name="font">The <see cref="System.Drawing.Font"/> used for rendering the string.</param>
        /// <param name="brush">The <see cref="Brush"/> used for rendering the font's output.</param>
        /// <param name="layoutRect">
        ///  <see cref="Rect"/> structure that specifies the location of the string.
        /// </param>
        /// <param name="format">
        /// The <see cref="StringFormat"/> object used for calculating text wrapping.
        /// </param>
        public void DrawStringRect(string s, System.Drawing.Font font, Brush brush, Rect layoutRect, StringFormat format)
        {
            XStringFormat xStringFormat = null;

            if (format != null)
            {
                // Only alignment and line alignment are carried to the PDF text (their values are
                // the same in both libraries). Format flags, trimming, tab stops and other
                // StringFormat settings are not copied.
                xStringFormat = new XStringFormat
                                    {
                                        Alignment = (XStringAlignment)format.Alignment,
                                        LineAlignment = (XLineAlignment)format.LineAlignment
                                    };
            }

            /* our interface doesnot contains XGraphics the child of PdfGraphics
            * because XGraphics has dependency issue on color.dll
            * might achieve flexibility in future
            */
            var xFontWithUnicodeSupport = font.ToXFontWithUnicodeSupport();
            // replace tab with space
            s = s.Replace('\t', ' ');
            //globalize by recognizing \r\n and \n inside string
            var strLines = s.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            // curPosTop is the top of the next source line. It moves by each line's height,
            // subtracting when the Y axis is flipped, so lines keep going down the page.
            float curPosTop = layoutRect.Top;

            // Each CRLF- or LF-separated line is laid out on its own. Tabs were already turned
            // into single spaces, so they never reach the measurement.
            foreach (var strLine in strLines)
            {
                // An empty line is measured with placeholder text so it still takes one full line
                // height instead of zero.
                var strLineLayout = MeasureString(strLine.Length == 0 ? "ABC" : strLine, font);
                // A line is wrapped only when it is wider than the layout rectangle. Otherwise it
                // is drawn in one call into the whole rectangle.
                if (strLineLayout.Width > layoutRect.GetWidth())
                {
                    // xCount is the index of the first character not yet drawn. The loop ends when
                    // it reaches the line length.
                    var xCount = 0;
                    var updatedCurPosTop = curPosTop;
                    var tempString = strLine.Substring(xCount, strLine.Length);
                    // yCount is the total height used by the wrapped pieces. It is applied to
                    // curPosTop after the loop.
                    float yCount = 0;
                    while (xCount - strLine.Length != 0)
                    {
                        // The height is limited to one measured line, so GDI+ returns how many
                        // leading characters fit on a single line of the layout width, breaking as
                        // the StringFormat directs.
                        var sizeStrLayoutMeasureCharCount = MeasureCharCount(tempString,
                                                                             font,
                                                                             layoutRect.GetWidth(),
                                                                             (int)strLineLayout.Height,
                                                                             format,
                                                                             out var copyTheTextAfterCount);
                        // Only the characters that fit are drawn, in a rectangle sized to the
                        // measured piece rather than to the full layout.
                        var copyString = tempString.Substring(0, copyTheTextAfterCount);
                        DrawStringRect(copyString,
                            xFontWithUnicodeSupport,
                            brush,
                            layoutRect.Left,
                            updatedCurPosTop,
                            sizeStrLayoutMeasureCharCount.Width,
                            sizeStrLayoutMeasureCharCount.Height,
                            xStringFormat);

                        yCount += sizeStrLayoutMeasureCharCount.Height;
                        // considering reflect for layout, as for the next source line below
                        updatedCurPosTop += (_graphics.Transform.GetElements()[ScaleYIndex] < 0) ? -sizeStrLayoutMeasureCharCount.Height : sizeStrLayoutMeasureCharCount.Height;
                        // The next piece continues from the first character that did not fit.
                        xCount += copyTheTextAfterCount;
                        tempString = strLine.Substring(xCount, strLine.Length - xCount);
                    }
                    // considering reflect for layout
                    curPosTop += (_graphics.Transform.GetElements()[ScaleYIndex] < 0) ? -yCount : yCount;
                }
                else
                {
                    // A line that fits is drawn into the whole layout rectangle, so the format's
                    // horizontal and vertical alignment apply across its full width and height.
                    DrawStringRect(strLine,
                        xFontWithUnicodeSupport,
                        brush,
                        layoutRect.Left,
                        curPosTop,
                        layoutRect.GetWidth(),
                        layoutRect.GetHeight(),
                        xStringFormat);

                    // considering reflect for layout
                    curPosTop += (_graphics.Transform.GetElements()[ScaleYIndex] < 0) ? -strLineLayout.Height : strLineLayout.Height;
                }
            }
        }

        /// <summary>
        /// Draws text anchored at a point, keeping the glyphs upright when the Y axis is flipped.
        /// </summary>
        private void DrawStringWithFormat(string strToPrint, XFont xFontWithUnicodeSupport, Brush brush, float left, float top,XStringFormat xStringFormat)
        {
            // Under a negative Y scale, text would come out upside down. The axis is flipped back
            // for this one call and then flipped again, so the matrix is unchanged afterwards.
            if (_graphics.Transform.GetElements()[ScaleYIndex] < 0)
            {
                // no mirror support e.g. text alignment 
                _graphics.ScaleTransform(1, -1);

                // After the extra (1, -1) scale, the same page position has the opposite y, so top
                // is negated.
                _graphics.DrawString(strToPrint,
                                     xFontWithUnicodeSupport,
                                     brush.ToXBrush(),
                                     left,
                                     -top,
                                    xStringFormat);
                // graphics state reversed 
                _graphics.ScaleTransform(1, -1);
            }
            else
            {
                _graphics.DrawString(strToPrint,
                                     xFontWithUnicodeSupport,
                                     brush.ToXBrush(),
                                     left,
                                     top,
                                     xStringFormat);
            }        
        }

        /// <summary>
        /// This is the rectangle form of DrawStringWithFormat with the same temporary flip. Only
        /// the top is negated, so the rectangle still extends down the page from that top.
        /// </summary>
        private void DrawStringRect(string strToPrint, XFont xFontWithUnicodeSupport, Brush brush, float left, float top,
            float width, float height, XStringFormat xStringFormat)
        {
            if (_graphics.Transform.GetElements()[ScaleYIndex] < 0)
            {
                // no mirror support e.g. text alignment 
                _graphics.ScaleTransform(1, -1);

                _graphics.DrawString(strToPrint,
                                     xFontWithUnicodeSupport,
                                     brush.ToXBrush(),
                                     new XRect(left,
                                               -top,
                                               width,
                                               height),
                                    xStringFormat);
                // graphics state reversed 
                _graphics.ScaleTransform(1, -1);
            }
            else
            {
                _graphics.DrawString(strToPrint,
                     xFontWithUnicodeSupport,
                     brush.ToXBrush(),
                     new XRect(left,
                               top,
                               width,
                               height),
                     xStringFormat);
            }
        }

        /// <summary>
        /// Draws the specified text string at the specified location.
        /// where device is the target device(say - printer)
        /// Wherease the other DrawString is targeted to the default device that is monitor
        /// </summary>
        /// <param name="s">The string to draw.</param>
        /// <param name="font">The <see cref="System.Drawing.Font"/> used for rendering the string.</param>
        /// <param name="brush">The <see cref="Brush"/> used for rendering the font's output.</param>
        /// <param name="x">The x-coordinate of the upper-left corner of the drawn text.</param>
        /// <param name="y">The y-coordinate of the upper-left corner of the drawn text.</param>    
        public override void DrawString2F(string s, System.Drawing.Font font, Brush brush, float x, float y)
        {
            // Null text draws nothing. Other text is anchored by its top-left corner at (x, y),
            // whatever the caller's format.
            if (null == s)
            {
                return;
            }

            /* our interface doesnot contains 
             * XGraphics the child of PdfGraphics
             * because XGraphics has dependency issue on color.dll
             * we might achieve flexibility in future
             */

            DrawStringWithFormat(s, font.ToXFontWithUnicodeSupport(), brush, x, y, XStringFormat.TopLeft);
        }

        /// <summary>
        /// Fills the interior of the <see cref="GraphicsPath"/> with the specified <see cref="Brush"/>.
        /// </summary>
        /// <param name="brush">The <see cref="Brush"/> object to fill with.</param>
        /// <param name="path">The <see cref="GraphicsPath"/> object to draw.</param>
        public void FillPath(Brush brush, GraphicsPath path)
        {
            // The brush overload of DrawPath fills the path. The path's own fill mode decides
            // which overlapping areas count as inside.
            _graphics.DrawPath(brush.ToXBrush(), path.ToXGraphicsPath());
        }

        /// <summary>
        /// Fills the interior of the <see cref="System.Drawing.Rectangle"/> structure with the specified <see cref="Brush"/>.
        /// </summary>
        /// <param name="brush">The <see cref="Brush"/> object to fill with.</param>
        /// <param name="rect">The System.Drawing.Rectangle structures to fill.</param>
        public void FillRect(Brush brush, Rect rect)
        {
            // With a negative Y scale the rectangle starts at rect.Bottom, the lower logical
            // value. Math.Abs keeps width and height positive whichever edge is larger.
            _graphics.DrawRectangle(brush.ToXBrush(),
                                    rect.Left,
                                    (_graphics.Transform.GetElements()[ScaleYIndex] < 0) ? rect.Bottom : rect.Top,
                                    Math.Abs(rect.Right - rect.Left),
                                    Math.Abs(rect.Bottom - rect.Top)
                                   );
        }

        /// <summary>
        /// Fills the interior of the <see cref="Rectangle"/> structure with the specified <see cref="Brush"/>.
        /// </summary>
        /// <param name="brush">The <see cref="Brush"/> object to fill with.</param>
        /// <param name="rect">The <see cref="Rectangle"/> structures to fill.</param>
        public void FillRectangle(Brush brush, System.Drawing.Rectangle rect)
        {
            // The rectangle is passed as given, with no flipped-axis adjustment, unlike FillRect.
            _graphics.DrawRectangle(brush.ToXBrush(), rect.ToXRect());
        }

        /// <summary>
        /// Fills the interior of the rectangle specified by a <see cref="RectangleF"/> structure.
        /// </summary>
        /// <param name="brush">The brush object to fill with</param>
        /// <param name="rect">The rectangle to be filled</param>
        public void FillRectangleF(Brush brush, RectangleF rect)
        {
            _graphics.DrawRectangle(brush.ToXBrush(), rect.ToRectangleF().ToXRect());
        }

        /// <summary>
        /// Fills the interior of a rectangle specified by a <see cref="System.Drawing.RectangleF"/> structure with the specified <see cref="Brush"/> .
        /// </summary>
        /// <param name="brush">The <see cref="Brush"/> object to fill with.</param>
        /// <param name="rect">The <see cref="RectangleF"/> structures to fill.</param>
        public void FillRectangleF(Brush brush, System.Drawing.RectangleF rect)
        {
            _graphics.DrawRectangle(brush.ToXBrush(), rect.ToXRect());
        }

        /// <summary>
        /// Converts the specified <see cref="System.Drawing.Point"/> from logical units to device units.
        /// </summary>
        /// <param name="point">The value to be transformed</param>
        public override void LogicPtsToDevicePtsPt(ref System.Drawing.Point point)
        {
          // Device equals logical times scale plus viewport origin, then rounded. For example,
          // logical Y 100 with Y scale -0.2835 and viewport Y 792 gives 763.65, which rounds to
          // 764. Only the matrix scale is used, not its translation or WindowOrigin.
          point.X = (int)Math.Round(point.X * _graphics.Transform.GetElements()[ScaleXIndex] + ViewportOrigin.X);
          point.Y = (int)Math.Round(point.Y * _graphics.Transform.GetElements()[ScaleYIndex] + ViewportOrigin.Y);
        }

        /// <summary>
        /// Transforms the equivalent coordinates between logical units and device units and vice versa.
        /// (simillar to interface IDPtoLP)
        /// </summary>
        /// <param name="point">A reference to an (x,y) coordinate pair for use as input 
        /// and output values.</param>  
        public void LogicPtsToDevicePtsPtf(ref System.Drawing.PointF point)
        {
            // This is the same mapping as the Point overload, without rounding.
            point.X = (float)(point.X * _graphics.Transform.GetElements()[ScaleXIndex]) + ViewportOrigin.X;
            point.Y = (float)(point.Y * _graphics.Transform.GetElements()[ScaleYIndex]) + ViewportOrigin.Y;
        }

        /// <summary>
        /// Measures the specified string when drawn with the specified Font.
        /// </summary>
        /// <param name="text">String to measure.</param>
        /// <param name="font">
        /// <see cref="Font"/> that defines the text format of the string.
        /// </param>
        /// <returns>
        /// <see cref="SizeF"/> structure indicating the size of the string.
        /// </returns>
        public override System.Drawing.SizeF MeasureString(string text, System.Drawing.Font font)
        {
            // Null text measures as an empty size instead of reaching XGraphics.
            return text == null ? new System.Drawing.SizeF() : _graphics.MeasureString(text, font.ToXFontWithUnicodeSupport()).ToSizeF();
        }

        /// <summary>
        /// Measures the specified string when drawn with the specified Font.
        /// </summary>
        /// <param name="text">String to measure.</param>
        /// <param name="font">
        /// <see cref="System.Drawing.Font"/> that defines the text format of the string.
        /// </param>
        /// <param name="origin">
        /// <see cref="PointF"/> representing uppper-left corner where text starts to draw
        /// </param>
        /// <param name="stringFormat">
        /// <see cref="StringFormat"/> that represents the format of the string.
        /// </param>
        /// <returns>
        /// <see cref="SizeF"/> structure indicating the size of the string.
        /// </returns>
        public System.Drawing.SizeF MeasureStringPt(string text, System.Drawing.Font font, System.Drawing.PointF origin, System.Drawing.StringFormat stringFormat)
        {
            // The text is measured with top-left layout, and the origin's X and Y are added to
            // width and height. The result is therefore the far corner of the text, not its bare
            // size.
            return _graphics.MeasureString(text, font.ToXFontWithUnicodeSupport(),XStringFormats.TopLeft).ToSizeF() + new System.Drawing.SizeF(origin);
        }

        /// <summary>
        /// To determine if the rectangle is visible in current clip
        /// </summary>
        /// <param name="rect">rectangle to see if visiable with current clip</param>
        /// <returns>true if visible else false.</returns>
        public bool RectVisible(Rect rect)
        {
            // The test uses the clip of the GDI+ Graphics behind the XGraphics, which SetClip
            // assigns together with the PDF clip.
            return _gdiGraphics.Clip.IsVisible(rect.ToRectangle());
        }

        /// <summary>
        /// This method returns this graphics to the previous state saved by the last call to the Save method.
        /// </summary>
        /// <param name="graphicsState">
        /// The GraphicsState returned by a previous call to the Save method.
        /// </param>
        public override void Restore(AbstractGraphicsState graphicsState)
        {
            // Added because the tsg and css uses this variables in defining color and brush for printing
            // the values are obtained using a pop, and they are valid till the save is used again 
            MapMode = PreviousMapMode.Pop();
            // Each Pop pairs with the Push in Save, so Save and Restore calls must nest one for
            // one, or the fields come back from the wrong level.
            ViewportOrigin = PreviousViewportOrigin.Pop();
            WindowOrigin = PreviousWindowOrigin.Pop();
            CurrentClipRect = PreviousClipRect.Pop();

            // graphicsState must be the PdfGraphicsState returned by this class's Save; any other
            // type fails the cast. The matrix and clip return to their state at that Save.
            _graphics.Restore(((PdfGraphicsState)graphicsState).PortDocFormatGraphicsState);
            _gdiGraphics.Restore(((PdfGraphicsState)graphicsState).GdiGraphicsState);
        }

        /// <summary>
        /// Rotates this Graphics around the point by the specified angle.
        /// </summary>
        /// <param name="angle">The amount to rotate in degrees.</param>
        /// <param name="point">Specifies the center for rotation.</param>
        public void RotateAt(double angle, Point point)
        {
            // The angle is in degrees, turning around a point given in current logical units.
            _graphics.RotateAtTransform(angle, new XPoint(point.X,point.Y));
        }

        /// <summary>
        /// Saves the current state of this Graphics and identifies the saved state with a GraphicsState.
        /// </summary>
        /// <returns>This method returns a GraphicsState that represents the saved state.</returns>
        public override AbstractGraphicsState Save()
        {
            // To remember the values for a graphics state as save method is used
            // We push the values which were modified and they will be popped in Restore 
            // whenever restore is called 
            PreviousMapMode.Push(MapMode);
            // These are pushed in the same order Restore pops them, with one entry per field for
            // every Save.
            PreviousViewportOrigin.Push(ViewportOrigin);
            PreviousWindowOrigin.Push(WindowOrigin);
            PreviousClipRect.Push(CurrentClipRect);
            
            // The returned object holds the XGraphics state and must be handed back to Restore to
            // undo both the matrix and the tracked fields.
            return new PdfGraphicsState
            {
                // Saving the Xgraphics State using Save 
                // graphics state can be restored from this savedATSG state to base state
                PortDocFormatGraphicsState = _graphics.Save(),
                GdiGraphicsState = _gdiGraphics.Save()
            };
        }

        /// <summary>
        /// Scales the transformation matrix using by prepending the specified scale vector.
        /// Used for zooming in and out.
        /// <see cref="http://msdn.microsoft.com/en-us/library/ms598575%28v=VS.110%29.aspx"/>
        /// </summary>
        /// <param name="sx">Scale factor to multiply by before zooming.</param>
        /// <param name="sy">Scale factor to multiply by after zooming.</param>
        public void ScaleTransform(float sx, float sy)
        {
            // In anisotropic or isotropic mode, SetMapMode is rerun with the same mode. That
            // records the newly combined scale and rebuilds the translation from the viewport and
            // window origins around it, and any finite clip is recomputed.
            _graphics.ScaleTransform(sx, sy);

            // if scaling to a different MapMode we need to rate the rendering again
            if (MapMode == MappingModes.Anisotropic || MapMode == MappingModes.Isotropic)
            {
                SetMapMode(MapMode);
            }
        }

        /// <summary>
        /// Converts CurrentClipRect, held in device units, into current logical units: subtract the
        /// viewport origin, divide by the scale, add the window origin. For example, device left
        /// 150 with viewport 50, scale 2 and window 10 gives 60.
        /// </summary>
        private void SetClip()
        {
            var transFormedPoint = new RectF
            {
                Left = CurrentClipRect.Left,
                Top = CurrentClipRect.Top,
                Right = CurrentClipRect.Right,
                Bottom = CurrentClipRect.Bottom
            };

            //Perform the transformation
            transFormedPoint.Left -= ViewportOrigin.X;
            // Order matters. The viewport offset is removed in device units before the division,
            // and the window origin is added only afterwards, in logical units.
            transFormedPoint.Top -= ViewportOrigin.Y;
            transFormedPoint.Right -= ViewportOrigin.X;
            transFormedPoint.Bottom -= ViewportOrigin.Y;

            // geometric attributes should be scaled with current transformation
            transFormedPoint.Left /= (float)_graphics.Transform.GetElements()[ScaleXIndex];
            // With a negative Y scale, Top and Bottom swap order after this division. That is why
            // the rectangle below starts at Bottom and uses Math.Abs for its size.
            transFormedPoint.Top /= (float)_graphics.Transform.GetElements()[ScaleYIndex];
            transFormedPoint.Right /= (float)_graphics.Transform.GetElements()[ScaleXIndex];
            transFormedPoint.Bottom /= (float)_graphics.Transform.GetElements()[ScaleYIndex];

            transFormedPoint.Left += WindowOrigin.X;
            transFormedPoint.Top += WindowOrigin.Y;
            transFormedPoint.Right += WindowOrigin.X;
            transFormedPoint.Bottom += WindowOrigin.Y;

            // [2] fix for 350px line crossing bed in 1st page of dose print
            transFormedPoint.Left *= 0.9992f;
            transFormedPoint.Top *= 0.9992f;
            transFormedPoint.Right *= 0.9992f;
            transFormedPoint.Bottom *= 0.9992f;

            // no support to reverse cliprect coordinates
            // as a workaround stated above this may behave as expected 
            var clipRect = new System.Drawing.RectangleF(transFormedPoint.Left,
                                       (_graphics.Transform.GetElements()[ScaleYIndex] < 0) 
                                       ? transFormedPoint.Bottom : transFormedPoint.Top,
                                       Math.Abs(transFormedPoint.Right - transFormedPoint.Left),
                                       Math.Abs(transFormedPoint.Bottom - transFormedPoint.Top));
            //Performing the Assignment as pdfsharp XGraphics Clip will not update the private member clip
            _gdiGraphics.Clip = new System.Drawing.Region(clipRect);
            // The GDI+ clip is assigned directly so RectVisible sees this rectangle, then the same
            // rectangle is intersected on the XGraphics. IntersectClip can only shrink the current
            // PDF clip until a Restore.
            _graphics.IntersectClip(clipRect.ToXRect());
        }

        /// <summary>
        /// Specifies how to Map a world space unit.
        /// Its a normal transformation.
        /// <see cref="http://msdn.microsoft.com/en-us/library/aa455743.aspx"/>
        /// </summary>
        /// <param name="newMapMode">
        /// Transform tool, product of graphics container and peripheral devices like a printer or screen.
        /// </param>
        /// <returns><see cref="MappingModes"/> to determine MapMode Value.</returns>
        public sealed override MappingModes SetMapMode(MappingModes newMapMode)
        {
            // The matrix is always rebuilt from scratch. The current scale is divided out and the
            // offset removed, then the viewport origin, the mode's scale and the negative window
            // origin are applied in that order. Himetric uses 72/2540 points per unit and Lometric
            // ten times that, both with Y mirrored. For example, Lometric with viewport (0, 792)
            // maps logical (100, 100) to about (28.3, 763.7) points.
            if (newMapMode == MappingModes.Anisotropic || newMapMode == MappingModes.Isotropic)
            {
                /*save the scale when you enter */
                if (newMapMode == MapMode)
                {
                    // The scale is recorded only when the mode is already current, so a scale from
                    // ScaleTransform survives the reset. Switching in from another mode records
                    // nothing and leaves unit scale.
                    ScaleXIsoAnisotropic = (float)_graphics.Transform.GetElements()[ScaleXIndex];
                    ScaleYIsoAnisotropic = (float)_graphics.Transform.GetElements()[ScaleYIndex];
                }

            }

            // step 1 : set (-1,-1)  multiply by inverse transformation
            _graphics.ScaleTransform(1f / (float)_graphics.Transform.GetElements()[ScaleXIndex], 1f / (float)_graphics.Transform.GetElements()[ScaleYIndex]);
            // step 2 : (0,0)
            _graphics.TranslateTransform(-_graphics.Transform.OffsetX, -_graphics.Transform.OffsetY);
            // step 3 : move cursor to the specified point
            _graphics.TranslateTransform(ViewportOrigin.X, ViewportOrigin.Y);
            

            //MAPPINGMODE SETTINGS

            // md_text :  (0,0) positive x and y coordinates
            if (newMapMode == MappingModes.Text)
            {
                // In Text mode one logical unit is one point, with y growing down the page.
                _graphics.ScaleTransform(1, 1);
            }
            else if (newMapMode == MappingModes.Himetric)
            {
                //1mm = 0.1cm = 2.834645673 points in common units
                //Logical inch is equal to 2540 himetrics.

                // printing happens in pdfsharp world
                // printher (x,y) = (0,0) would be (0,792) in pdfsharp world (eg.. in 8.5 X 11 

                // mirror the image at the end : all the 
                // -y coordinates to be flipped in the //final coordinates for 
                //md_text and md_himetric modes
                _graphics.ScaleTransform(0.02834645648504177, -0.02834645648504177);
            } 
            else if (newMapMode == MappingModes.Lometric)
            {
                //1cm = 10mm = 28.34645673 points in common units
                //Logical inch is equal to 2540 himetrics.

                // printing happens in pdfsharp world
                // printher (x,y) = (0,0) would be (0,792) in pdfsharp world (eg.. in 8.5 X 11 

                // mirror the image at the end : all the 
                // -y coordinates to be flipped in the //final coordinates for 
                //md_text and md_himetric modes
                _graphics.ScaleTransform(0.28346457541029585, -0.28346457541029585);
            } 
            else if (newMapMode == MappingModes.Anisotropic || newMapMode == MappingModes.Isotropic)
            {
                //fetch the last set anisotropic scale
                if (newMapMode == MapMode)
                {
                   // This reapplies the scale recorded above, again only when staying in the same
                   // mode.
                   _graphics.ScaleTransform(ScaleXIsoAnisotropic, ScaleYIsoAnisotropic);
                }
            }

            //Step 4: (0,0) which is on the left hand side than the one in step 1 so it would be zero
            _graphics.TranslateTransform(-WindowOrigin.X, -WindowOrigin.Y);

            // [1] for clipping 
            //  if you done any rendering just restore the value from
            //  current clip rect
            if (!_gdiGraphics.Clip.IsInfinite(_gdiGraphics))
            {
                // An infinite clip means none was set, so it is left alone. A finite clip is
                // recomputed because the matrix it was converted with has just changed.
                SetClip();
            }

            // This returns the mode in effect before the call. The field changes only after the
            // matrix and clip are rebuilt.
            var returnSystemValue = MapMode;
            // the last sate becomes the current state 
            // to remember a state we need to push a value befor modifying it
            // this is done to restore a saved state using the save 
            // and restore method
            MapMode = newMapMode;

            return returnSystemValue;
        }

        /// <summary>
        /// Translates the transformation matrix by prepending the specified translation vector.
        /// </summary>
        /// <param name="dx">Value of x translation.</param>
        /// <param name="dy">Value of y translation.</param>
        public void TranslateTransform(float dx, float dy)
        {
            _graphics.TranslateTransform(dx, dy);
        }

        /// <summary>
        /// This Function performs the Translation, scaling function such that given viewport fits into the screen without distortion.
        /// window   - defines the logical coordinate system used in drawing.
        /// viewport - defines the size and orientation of the device that is to be drawn
        /// Source   : http://doxygen.reactos.org/da/d95/font_8c_source.html
        /// Ref 1    : http://support.microsoft.com/kb/42409
        /// Ref 2    : http://technet.microsoft.com/en-us/library/cc955188.aspx
        /// </summary>
        /// <param name="viewport">
        /// The viewport rectangle defines the size and orientation of the print region.
        /// If you adjust the relative values of the viewport, you can scale or reflect a print region.
        /// </param>
        /// <param name="window">
        /// The window rectangle defines the logical coordinates used in drawing the print region. 
        /// </param>
        public void SetAnisotropicTransformation(RectangleF viewport, RectangleF window)
        {
            SetAnisotropicTransformation(viewport.ToRectangleF(), window.ToRectangleF());
        }

        /// <summary>
        /// This maps the window onto the viewport on top of the Text-mode matrix: device =
        /// viewport.X + (logical - window.X) * viewport.Width / window.Width. For example, window
        /// width 1000 onto viewport width 500 at viewport X 10 maps logical 200 to 110. MapMode is
        /// left as Text.
        /// </summary>
        public void SetAnisotropicTransformation(System.Drawing.RectangleF viewport, System.Drawing.RectangleF window)
        {
            // A zero width or height in either rectangle would give a zero or infinite scale, so
            // both are rejected before the matrix changes.
            if (viewport.Height == 0 || viewport.Width == 0)
            {
                throw new ArgumentOutOfRangeException("viewport");
            }
            if (window.Height == 0 || window.Width == 0)
            {
                throw new ArgumentOutOfRangeException("window");
            }
            // Before assigning map mode : Put it to any nice non harming state
            SetMapMode(MappingModes.Text);

            // These calls prepend, so a point is first shifted by the negative window origin, then
            // scaled, then moved to the viewport origin.
            _graphics.TranslateTransform(viewport.X, viewport.Y);
            // A negative viewport height mirrors Y. For example, viewport height -500 over window
            // height 1000 gives scale -0.5.
            _graphics.ScaleTransform(viewport.Width / window.Width, viewport.Height / window.Height);
            _graphics.TranslateTransform(-window.X, -window.Y);
        }

        /// <summary>
        /// Gets or sets the <see cref="Region"/> object for clipping.
        /// </summary>
        public override System.Drawing.Region Clip
        {
            set
            {
                // Assigning value and setting the clip
                CurrentClipRect = value.GetBounds(_gdiGraphics);
                // Only the region's bounds are kept, so a non-rectangular region clips to its
                // bounding rectangle.
                SetClip();
            }
        }

        /// <summary>
        /// Gets DpiX header of the device context 
        /// (defined in the attribute document file(.adf))
        /// </summary>
        public int DpiX
        {
            get
            {
                // it doesn't takes OS or monitors DPI
                // Source : http://www.libranet.com/english/doc/pdf.pdf 
                return (int)Dpi;
            }
        }

        /// <summary>
        /// Gets DpiY header of the device context 
        /// (defined in the attribute document file(.adf))
        /// </summary>
        public int DpiY
        {
            get
            {
                // it doesn't takes OS or monitors DPI
                // Source : http://www.libranet.com/english/doc/pdf.pdf 
                return (int)Dpi;
            }
        }

        /// <summary>
        /// Gets the resolution of the Pdf Viewer.
        /// </summary>
        public Size Resolution
        {
            get
            {
                // The size is the page size in points, truncated to int. Letter gives 612 x 792
                // and A4 gives 595 x 841.
                return new Size
                {
                    Width = (int)_graphics.PdfPage.Width,
                    Height = (int)_graphics.PdfPage.Height,
                };
            }
        }

        /// <summary>
        /// Sets the rendering quality of this Graphics.
        /// </summary>
        /// <param name="smoothingMode">
        /// <see cref="SmoothingMode"/> that specifies the rendering quality of this Graphics.
        /// </param>
        public void SetSmoothingMode(SmoothingMode smoothingMode)
        {
            _graphics.SmoothingMode = smoothingMode.ToPdfSharpSmoothingMode();
        }

        /// <summary>
        /// Returns or Sets the <see cref="Matrix"/> Object of the Drawing.
        /// </summary>
        public IMatrix Transform
        {
            get
            {
                return new MatrixWrapper(_graphics.Transform.ToMatrix());
            }
            set
            {
                // This replaces the whole matrix. MapMode and the recorded iso/anisotropic scales
                // are left as they were.
                _graphics.SetTransform(value.GetMatrixFromIMatrix().ToXMatrix());
            }
        }

        /// <summary>
        /// This method is required for set the table of contents graphic in the constructor of 
        /// <see cref="UTSGDBPrintDocumentAdapter"/>
        /// The View menu has an option Table of Contents which will render the table of contents graphics.
        /// </summary>
        public XGraphics Graphics
        {
            set
            {
                // The previous XGraphics is not disposed here. Dispose later releases only the one
                // assigned last. The new page starts without a clip.
                _graphics = value;
                _gdiGraphics.ResetClip();
            }
        }

        /// <summary>
        /// gives the suggested size of the string in case if it exceeds layout width
        /// and thereby wraps to next line.
        /// 
        ///  it allows change in string layout size behaviour of "\r\n" or length which exceeds width
        /// </summary>
        /// <param name="text">the string to be changed into layout size</param>
        /// <param name="font">fond property(name,size) of the string</param>
        /// <param name="width">relative width of layout</param>
        /// <param name="stringFormat">the custom alignemnt of the string</param>
        /// <returns></returns>
        public System.Drawing.SizeF MeasureStringHeightWithFormat(string text, System.Drawing.Font font, int width, System.Drawing.StringFormat stringFormat)
        {
            // Measured by the GDI+ Graphics behind the XGraphics, wrapping at the given width, so
            // the height grows with the number of wrapped lines.
            return _gdiGraphics.MeasureString(text, font, width, stringFormat);
        }

        /// <summary>
        /// gives the suggested size of the string in case if it exceeds layout width
        /// and thereby wraps to next line.
        /// 
        /// it disallows change in string layout size behaviour of "\r\n" or length which exceeds width
        /// </summary>
        /// <param name="text">the string to be changed into layout size</param>
        /// <param name="font">fond property(name,size) of the string</param>
        /// <param name="width">relative width of layout</param>
        /// <returns></returns>
        public System.Drawing.SizeF MeasureStringHeight(string text, System.Drawing.Font font, int width)
        {
            // This is the same GDI+ measurement without a StringFormat.
            return _gdiGraphics.MeasureString(text, font, width);
        }


        /// <summary>
        /// gives the suggested size and maximum number of lines that could be accomadeted in the string in case if it exceeds layout size
        /// and thereby wraps to next line.
        /// 
        /// it disallows change in string layout size behaviour of "\r\n" or length which exceeds width.
        /// 
        /// it takes count of lines in to consideration in arriving at size
        /// </summary>
        /// <param name="text">the string to be changed into layout size</param>
        /// <param name="font">fond property(name,size) of the string</param>
        /// <param name="width">relative width of layout</param>
        /// <param name="stringFormat">the custom alignemnt of the string</param>
        /// <returns></returns>
        public System.Drawing.SizeF MeasureCharCount(string text, System.Drawing.Font font, int width,
                                                           int height, System.Drawing.StringFormat format,
                                                           out int charCount)
        {
            int lines;
            // GDI+ fills charCount with how many characters fit in width by height. Only charCount
            // is passed back to the caller.
            return _gdiGraphics.MeasureString(text, font, new System.Drawing.SizeF(width, height), format,
                                                    out charCount, out lines);
        }

    }
}
