namespace ObroRo.CSS.Renderer
{
    using ObroRo.CSS.Renderer.ComTypes;
    using ObroRo.CSS.Renderer.Wrappers;
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// The graphics base class.
    /// </summary>
    public abstract class GraphicsBase
    {
        /// <summary>
        /// The current viewport origin.
        /// </summary>
        private Point currentViewportOrigin;

        /// <summary>
        /// The current window origin.
        /// </summary>
        private Point currentWindowOrigin;

        /// <summary>
        /// Initializes a new instance of the GraphicsBase class.
        /// </summary>
        protected GraphicsBase()
        {
            // Created here so subclasses always find them non-null. They start empty and hold
            // earlier map modes, origins and clip rectangles.
            PreviousMapMode = new Stack<MappingModes>();
            PreviousViewportOrigin = new Stack<Point>();
            PreviousWindowOrigin = new Stack<Point>();
            PreviousClipRect = new Stack<System.Drawing.RectangleF>();
        }

        /// <summary>
        /// Convert a value from device to logical points (floating point value).
        /// </summary>
        /// <param name="point">The point.</param>
        public abstract void DevicePtsToLogicPtsPt(ref Point point);

        /// <summary>
        /// Converts a value from device to logical point rectangle.
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        public void DevicePtsToLogicPtsRect(ref Rect rectangle)
        {
            // Each corner is converted separately by the subclass and written back through ref.
            // The results are then rebuilt into a Rect.
            var ptfLeftTop = new Point(rectangle.Left, rectangle.Top);
            var ptfRightBottom = new Point(rectangle.Right, rectangle.Bottom);

            DevicePtsToLogicPtsPt(ref ptfLeftTop);
            DevicePtsToLogicPtsPt(ref ptfRightBottom);

            // No normalisation is done. If the mapping flips an axis, Left can end up greater than
            // Right, or Top greater than Bottom.
            rectangle = new Rect(ptfLeftTop.X, ptfLeftTop.Y, ptfRightBottom.X, ptfRightBottom.Y);
        }

        /// <summary>
        /// Draws an arc using the pen.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="x">The x origin.</param>
        /// <param name="y">The y origin.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="sweepAngle">The sweep angle.</param>
        public abstract void DrawArc6F(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle);

        /// <summary>
        /// Draw an arc using the pen.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="x">The x origin.</param>
        /// <param name="y">The y origin.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="sweepAngle">The sweep angle.</param>
        public void DrawArc6I(Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
        {
            // The integer overload forwards to the float one. An int beyond 16,777,216 in
            // magnitude can lose precision in that conversion, and the same applies to the other
            // integer variants.
            DrawArc6F(pen, x, y, width, height, startAngle, sweepAngle);
        }

        /// <summary>
        /// Draws an ellipse using the pen.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="x">The x origin.</param>
        /// <param name="y">The y origin.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public abstract void DrawEllipse4F(Pen pen, float x, float y, float width, float height);

        /// <summary>
        /// Draws an ellipse using the pen.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="x">The x origin.</param>
        /// <param name="y">The y origin.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public void DrawEllipse4I(Pen pen, int x, int y, int width, int height)
        {
            DrawEllipse4F(pen, x, y, width, height);
        }

        /// <summary>
        /// Draws a line between two point.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="x1">The first x value.</param>
        /// <param name="y1">The first y value.</param>
        /// <param name="x2">The second x value.</param>
        /// <param name="y2">The second y value.</param>
        public abstract void DrawLine4I(Pen pen, int x1, int y1, int x2, int y2);

        /// <summary>
        /// Draws the lines in points list.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="pointList">The point list.</param>
        public void DrawLinesPointList(Pen pen, IPointList pointList)
        {
            // Fewer than two points draws nothing and throws nothing. A null list throws
            // NullReferenceException.
            var pointArray = pointList.ToArray();
            if (CanDrawLines(pointArray))
            {
                DrawLines(pen, pointArray);
            }
        }

        /// <summary>
        /// Draws the lines from the offset in points list.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="pointList">The point list.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="length">The length.</param>
        public void DrawLinesPointListWithOffset(Pen pen, IPointList pointList, int offset, int length)
        {
            Point[] pointArray = pointList.ToArray();
            // The check counts the whole list rather than the slice, so the slice handed to
            // DrawLines can still hold fewer than two points.
            if (CanDrawLines(pointArray))
            {
                IPointList pointListWithOffsetAndLength = new PointListWrapper();
                // Indices past the end are skipped: 5 points with offset 3 and length 4 take only
                // indices 3 and 4. A negative offset indexes before the start and throws
                // IndexOutOfRangeException.
                for (int i = offset; i < length + offset; i++)
                {
                    if (i < pointArray.Length)
                    {
                        pointListWithOffsetAndLength.AddPoint(pointArray[i]);
                    }
                }

                Point[] pointListWithOffsetAndLengthArray = pointListWithOffsetAndLength.ToArray();
                DrawLines(pen, pointListWithOffsetAndLengthArray);
            }
        }

        /// <summary>
        /// Draws the lines in point floating list.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="pointFList">The point float list.</param>
        public void DrawLinesPointFList(Pen pen, IPointFList pointFList)
        {
            // Same two-point rule as the integer list version.
            var pointArray = pointFList.ToArray();
            if (CanDrawLines(pointArray))
            {
                DrawLines(pen, pointArray);
            }
        }

        /// <summary>
        /// Draws the lines in points.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="points">The points.</param>
        public void DrawLinesPtv(Pen pen, Point[] points)
        {
            if (CanDrawLines(points))
            {
                DrawLines(pen, points);
            }
        }

        /// <summary>
        /// Draws the lines in points floating point.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="points">The points.</param>
        public void DrawLinesPtfv(Pen pen, PointF[] points)
        {
            if (CanDrawLines(points))
            {
                DrawLines(pen, points);
            }
        }

        /// <summary>
        /// Draw a pie using the pen.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="x">The x origin.</param>
        /// <param name="y">The y origin.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="sweepAngle">The sweep angle.</param>
        public abstract void DrawPie6F(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle);

        /// <summary>
        /// Draws a pie using the pen.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="x">The x origin.</param>
        /// <param name="y">The y origin.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="sweepAngle">The sweep angle.</param>
        public void DrawPie6I(Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
        {
            DrawPie6F(pen, x, y, width, height, startAngle, sweepAngle);
        }

        /// <summary>
        /// Draws a rectangle using the pen.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="x">The x origin.</param>
        /// <param name="y">The y origin.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public abstract void DrawRectangle4F(Pen pen, float x, float y, float width, float height);

        /// <summary>
        /// Draws a rectangle using the pen.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="x">The x origin.</param>
        /// <param name="y">The y origin.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public void DrawRectangle4I(Pen pen, int x, int y, int width, int height)
        {
            DrawRectangle4F(pen, x, y, width, height);
        }

        /// <summary>
        /// Draws a string using the pen.
        /// </summary>
        /// <param name="s">The string to write.</param>
        /// <param name="font">The font.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="x">The x origin.</param>
        /// <param name="y">The y origin.</param>
        public abstract void DrawString2F(string s, Font font, Brush brush, float x, float y);

        /// <summary>
        /// Draws a string using the pen.
        /// </summary>
        /// <param name="s">The string to write.</param>
        /// <param name="font">The font.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="x">The x origin.</param>
        /// <param name="y">The y origin.</param>
        public void DrawString2I(string s, Font font, Brush brush, int x, int y)
        {
            DrawString2F(s, font, brush, x, y);
        }

        /// <summary>
        /// Draws a rectangle using the pen.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="rect">The rectangle.</param>
        public void FrameRect(Pen pen, Rect rect)
        {
            // Works on a copy, since Rect is a struct passed by value, so the caller's rectangle
            // is unchanged. In the general case Right and Bottom move in by one: Rect(0, 0, 10, 5)
            // draws a 9 by 4 rectangle at 0, 0.
            int width = Math.Abs(rect.Left - rect.Right);
            int height = Math.Abs(rect.Top - rect.Bottom);

            // A zero width is widened by one unit to the left. The height is then handled below
            // like any other rectangle.
            if (width == 0)
            {
                rect.Left = rect.Left - 1;
            }
            else if (width == 1)
            {
                // A width of one collapses to a single line. Right moves in by one and one
                // vertical end is adjusted. The method then returns before the height cases run.
                rect.Right = rect.Right - 1;

                if (height == 0)
                {
                    rect.Top = rect.Top - 1;
                }
                else
                {
                    rect.Bottom = rect.Bottom - 1;
                }

                DrawLine4I(pen, rect.Left, rect.Top, rect.Right, rect.Bottom);
                return;
            }
            else
            {
                rect.Right = rect.Right - 1;
            }

            // The height cases mirror the width cases. Zero grows upward by one, one becomes a
            // single line, and anything larger loses one unit at the bottom.
            if (height == 0)
            {
                rect.Top = rect.Top - 1;
            }
            else if (height == 1)
            {
                rect.Bottom = rect.Bottom - 1;

                DrawLine4I(pen, rect.Left, rect.Top, rect.Right, rect.Bottom);
                return;
            }
            else
            {
                rect.Bottom = rect.Bottom - 1;
            }

            // Width and height are made absolute again, while the origin stays at Left and Top as
            // adjusted above.
            DrawRectangle4I(pen, rect.Left, rect.Top, Math.Abs(rect.Right - rect.Left), Math.Abs(rect.Bottom - rect.Top));
        }

        /// <summary>
        /// Gets the size of the text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        /// <returns>The size of the text.</returns>
        public Size GetTextExtent(string text, Font font)
        {
            var sizeF = MeasureString(text, font);

            // The cast truncates toward zero, so 12.9 by 15.5 becomes 12 by 15. The reported size
            // can be up to one unit smaller than measured.
            return new Size((int)sizeF.Width, (int)sizeF.Height);
        }

        /// <summary>
        /// Convert a value from logical points to device.
        /// </summary>
        /// <param name="point">The point.</param>
        public abstract void LogicPtsToDevicePtsPt(ref Point point);

        /// <summary>
        /// Converts a value from logical point to device rectangle.
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        public void LogicPtsToDevicePtsRect(ref Rect rectangle)
        {
            var ptfLeftTop = new Point(rectangle.Left, rectangle.Top);
            var ptfRightBottom = new Point(rectangle.Right, rectangle.Bottom);

            LogicPtsToDevicePtsPt(ref ptfLeftTop);
            LogicPtsToDevicePtsPt(ref ptfRightBottom);

            rectangle = new Rect(ptfLeftTop.X, ptfLeftTop.Y, ptfRightBottom.X, ptfRightBottom.Y);
        }
        
        /// <summary>
        /// Measures the string.
        /// </summary>
        /// <remarks>Implemented for .NET calls Graphics.MeasureString(string text, Font font).</remarks>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        /// <returns>The size of the string.</returns>
        public abstract SizeF MeasureString(string text, Font font);

        /// <summary>
        /// Saves the present state of the graphics object.
        /// </summary>
        /// <returns>The graphics state.</returns>
        public abstract AbstractGraphicsState Save();

        /// <summary>
        /// Sets the mapping mode using a MappingModes enum.
        /// </summary>
        /// <param name="mapMode">The map mode.</param>
        /// <returns>The previous map mode.</returns>
        public abstract MappingModes SetMapMode(MappingModes mapMode);

        /// <summary>
        /// Restores the graphics state.
        /// </summary>
        /// <param name="graphicsState">State of the graphics.</param>
        public abstract void Restore(AbstractGraphicsState graphicsState);

        /// <summary>
        /// Checks whether the array holds enough points to draw lines.
        /// </summary>
        /// <param name="pointsArray">The points array.</param>
        /// <returns>True if the array holds more than one point.</returns>
        private static bool CanDrawLines(Array pointsArray)
        {
            // Takes Array so Point[] and PointF[] share one check. A null array throws
            // NullReferenceException.
            return pointsArray.Length > 1;
        }

        /// <summary>
        /// Gets the clip bounds.
        /// </summary>
        /// <value>
        /// The clip bounds.
        /// </value>
        public ComTypes.RectangleF ClipBounds
        {
            get
            {
                var clipRect = CurrentClipRect;
                // Copies the System.Drawing rectangle into the COM-visible ComTypes.RectangleF
                // field by field. Both types share a name, hence the full qualification.
                return new ComTypes.RectangleF(clipRect.X, CurrentClipRect.Y, CurrentClipRect.Width, CurrentClipRect.Height);
            }
        }

        /// <summary>
        /// Get the current MapMode.
        /// </summary>
        public MappingModes MapMode { get; protected set; }

        /// <summary>
        /// Gets or sets the viewport origin.
        /// Setting the viewport origin with this property is equivalent to
        /// calling the home Win32 function SetViewportOrg passing in 
        /// the x and y values of the new origin.
        /// </summary>
        /// <value>
        /// The viewport origin.
        /// </value>
        public Point ViewportOrigin
        {
            get
            {
                return currentViewportOrigin;
            }

            set
            {
                // The origin is stored before SetMapMode runs again with the unchanged mode. This
                // lets an implementation that reads ViewportOrigin see the new value.
                currentViewportOrigin = value;
                SetMapMode(MapMode);
            }
        }

        /// <summary>
        /// Gets or sets the window origin.
        /// Setting the window origin with this property is equivalent to
        /// calling the home Win32 function SetWindowOrg passing in 
        /// the x and y values of the new origin.
        /// </summary>
        /// <value>
        /// The window origin.
        /// </value>
        public Point WindowOrigin
        {
            get
            {
                return currentWindowOrigin;
            }

            set
            {
                // Same order as ViewportOrigin: store the value first, then re-apply the current
                // map mode.
                currentWindowOrigin = value;
                SetMapMode(MapMode);
            }
        }

        /// <summary>
        /// Draws the lines.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="points">The points.</param>
        protected abstract void DrawLines(Pen pen, Point[] points);

        /// <summary>
        /// Draws the lines.
        /// </summary>
        /// <param name="pen">The pen.</param>
        /// <param name="points">The points.</param>
        protected abstract void DrawLines(Pen pen, PointF[] points);

        /// <summary>
        /// Sets the clip.
        /// </summary>
        /// <value>
        /// The clip.
        /// </value>
        public abstract Region Clip
        {
            set;
        }

        /// <summary>
        /// Gets or sets the current clip rect.
        /// </summary>
        protected System.Drawing.RectangleF CurrentClipRect { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the class was already disposed.
        /// </summary>
        protected bool Disposed { get; set; }

        /// <summary>
        /// Gets or sets the previous clip rect.
        /// </summary>
        protected Stack<System.Drawing.RectangleF> PreviousClipRect { get; set; }

        /// <summary>
        /// Gets or sets the previous map mode.
        /// </summary>
        protected Stack<MappingModes> PreviousMapMode { get; set; }

        /// <summary>
        /// Gets or sets the previous viewport origin.
        /// </summary>
        protected Stack<Point> PreviousViewportOrigin { get; set; }

        /// <summary>
        /// Gets or sets the previous window origin.
        /// </summary>
        protected Stack<Point> PreviousWindowOrigin { get; set; }

        /// <summary>
        /// Gets the scale x index.
        /// </summary>
        protected int ScaleXIndex
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the scale y index.
        /// </summary>
        protected int ScaleYIndex
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// Gets or sets the ScaleX of isotropic or anisotropic mapping mode.
        /// </summary>
        /// <value>
        /// The x of the scale.
        /// </value>
        protected float ScaleXIsoAnisotropic { get; set; }

        /// <summary>
        /// Gets or sets the ScaleY of isotropic or anisotropic mapping mode.  Not defined for LOMETRIC, HIMETRIC and TEXT mode.
        /// </summary>
        /// <value>
        /// The y of the scale.
        /// </value>
        protected float ScaleYIsoAnisotropic { get; set; }
    }
}
