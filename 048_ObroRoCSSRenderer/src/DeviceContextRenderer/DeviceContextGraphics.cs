namespace ObroRo.CSS.Renderer.DeviceContextRenderer
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;

    using ComTypes;
    using ObroRo.CSS.Renderer.Wrappers;

    using RectangleF = ObroRo.CSS.Renderer.ComTypes.RectangleF;

    /// <summary>
    /// This class implements the IGraphics interface to draw using 
    /// the Windows System.Drawing.Graphics Drawing calls.
    /// GDI+ allocates its own DC internally.
    /// </summary>
    public class DeviceContextGraphics : GraphicsBase, IGraphics
    {
        private readonly Graphics _graphics;
        private readonly Action _cleanupAction;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceContextGraphics"/> class.
        /// </summary>
        /// <param name="hdc">
        /// The hdc.
        /// </param>
        /// <param name="hdcReleaseAction">
        /// The hdc release action.
        /// </param>
        private DeviceContextGraphics(IntPtr hdc, Action<IntPtr> hdcReleaseAction)
        {
            try
            {
                if (hdcReleaseAction != null)
                {
                    _cleanupAction = () => hdcReleaseAction(hdc);
                }
                // The DC is switched to Text mode before the Graphics is created so GDI+ starts
                // from an unscaled DC; the mode that was active is returned so it can be put back.
                var savedMapMode = GdiFunctions.SetMapMode(hdc, (int)MappingModes.Text);
                _graphics = Graphics.FromHdc(hdc);
                Disposed = false;
                // MapMode is set to Text first so the call below reports Text as the previous
                // mode. If the DC was in Isotropic or Anisotropic mode, no scale is applied,
                // because SetMapMode only keeps a scale when the mode is unchanged.
                MapMode = MappingModes.Text;
                // Rebuilds the DC's original mapping as a GDI+ transform, so drawing matches what
                // the caller's mode would produce.
                SetMapMode((MappingModes)savedMapMode);
                // Puts the DC back in its original mode so the caller gets the handle back as it
                // was given.
                GdiFunctions.SetMapMode(hdc, savedMapMode);  
            }
            catch
            {
                // The release action is assigned before anything that can throw, so a failure
                // during construction still releases the handle. It is null when built through the
                // public constructor.
                if (_cleanupAction != null)
                {
                    _cleanupAction();
                }
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceContextGraphics"/> class from an HDC.
        /// </summary>
        /// <param name="hdc">
        /// The hdc.
        /// </param>
        public DeviceContextGraphics(IntPtr hdc)
            :
            this(hdc, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceContextGraphics"/> class over a GDI+
        /// Graphics, such as one made from a bitmap.
        /// </summary>
        /// <param name="graphics">
        /// The graphics to draw on. Its transform is taken as Text mode, as a fresh Graphics has it.
        /// </param>
        public DeviceContextGraphics(Graphics graphics)
        {
            _graphics = graphics;
            Disposed = false;
            MapMode = MappingModes.Text;
        }

        public void Clear(Color color)
        {
            _graphics.Clear(color);
        }

        /// <summary>
        /// This function converts device coordinates into logical coordinates.
        /// Device coordinates are measured by pixels while logical coordinates 
        /// are measured by device-independent units. 
        /// </summary>
        /// <param name="point" ref="[in,out]">
        /// The <see cref="Point"/> to convert from device coordinates to logical coordinates.
        /// </param>
        public override void DevicePtsToLogicPtsPt(ref Point point)
        {
            // This is the inverse of LogicPtsToDevicePtsPt. It uses only the scale elements and
            // ViewportOrigin and ignores the transform's offsets. For example, with
            // ViewportOrigin.X 100 and scale 2, a device X of 300 gives (300-100)/2 = 100.
            // Math.Round rounds midpoints to even.
            point.X = (int)Math.Round((point.X - ViewportOrigin.X) / _graphics.Transform.Elements[ScaleXIndex]);
            point.Y = (int)Math.Round((point.Y - ViewportOrigin.Y) / _graphics.Transform.Elements[ScaleYIndex]);
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Runs once; later calls do nothing.
            if (!Disposed)
            {
                if (disposing)
                {
                    if (_cleanupAction != null)
                    {
                        _cleanupAction();
                    }

                    _graphics.Dispose();
                }

                Disposed = true;
            }
        }

        public override void DrawArc6F(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
           // When the Y scale is negative, logical y points up, so y is the top edge and the box
           // must start at y-height. For example, y 500 and height 100 cover 400..500. The same
           // rule applies to the ellipse, pie and rectangle methods.
           _graphics.DrawArc(
                pen,
                x,
                _graphics.Transform.Elements[ScaleYIndex] < 0 ? y - height : y,
                width,
                height,
                startAngle,
                sweepAngle);
        }
        
        /// <summary>
        /// The draw ellipse.
        /// </summary>
        /// <param name="pen">
        /// The pen.
        /// </param>
        /// <param name="x">
        /// The x.
        /// </param>
        /// <param name="y">
        /// The y.
        /// </param>
        /// <param name="width">
        /// The width.
        /// </param>
        /// <param name="height">
        /// The height.
        /// </param>
        public override void DrawEllipse4F(Pen pen, float x, float y, float width, float height)
        {
            _graphics.DrawEllipse(
                pen,
                x,
                _graphics.Transform.Elements[ScaleYIndex] < 0 ? y - height : y,
                width,
                height);
        }

        /// <summary>
        /// This method  renders an image at a particular location. The location 
        /// is scaled corresponding president map mode.
        /// </summary>
        /// <param name="image">
        /// The image to be printed.
        /// </param>
        /// <param name="point">
        /// The location on the page to place the top left portion of the image
        /// </param>
        public void DrawImage(Image image, Point point)
        {
            _graphics.DrawImage(image, point);
        }

        /// <summary>
        /// This method draws a bitmap at a particular location. This process includes
        /// stretching and skewing the bitmap. The location 
        /// is scaled corresponding president map mode.
        /// </summary>
        /// <param name="hBitmap">
        /// The image to be printed represented by a handle.
        /// </param>
        /// <param name="point">
        /// The location on the page to place the top left portion of the image
        /// </param>
        public void DrawBitmap(long hBitmap, Point point)
        {
            // The bitmap is copied out of the handle; the handle itself stays owned by the caller.
            // On a 32-bit process, a value outside the IntPtr range throws OverflowException at
            // the cast.
            using (var image = System.Drawing.Image.FromHbitmap((IntPtr)hBitmap))
            {
                DrawImage(image, point);
            }
        }

        /// <summary>
        /// The draw image rectangle.
        /// </summary>
        /// <param name="image">
        /// The image.
        /// </param>
        /// <param name="destRect">
        /// The dest rect.
        /// </param>
        /// <param name="srcX">
        /// The src x.
        /// </param>
        /// <param name="srcY">
        /// The src y.
        /// </param>
        /// <param name="srcWidth">
        /// The src width.
        /// </param>
        /// <param name="srcHeight">
        /// The src height.
        /// </param>
        /// <param name="srcUnit">
        /// The src unit.
        /// </param>
        /// <param name="imageAttributes">
        /// The image attributes.
        /// </param>
        public void DrawImageRectangle(
            Image image,
            Rectangle destRect,
            float srcX,
            float srcY,
            float srcWidth,
            float srcHeight,
            ComGraphicsUnit srcUnit,
            ImageAttributes imageAttributes)
        {
            // The unit is converted by a direct numeric cast, so srcUnit must hold a value that
            // GraphicsUnit also defines.
            _graphics.DrawImage(
                image,
                destRect, 
                srcX, 
                srcY, 
                srcWidth, 
                srcHeight, 
                srcUnit.ToGraphicsUnit(), 
                imageAttributes);
        }

        /// <summary>
        /// The draw image rectangle f.
        /// </summary>
        /// <param name="image">
        /// The image.
        /// </param>
        /// <param name="destRect">
        /// The dest rect.
        /// </param>
        /// <param name="srcX">
        /// The src x.
        /// </param>
        /// <param name="srcY">
        /// The src y.
        /// </param>
        /// <param name="srcWidth">
        /// The src width.
        /// </param>
        /// <param name="srcHeight">
        /// The src height.
        /// </param>
        /// <param name="srcUnit">
        /// The src unit.
        /// </param>
        public void DrawImageRectangleF(
            Image image,
            RectangleF destRect,
            float srcX,
            float srcY,
            float srcWidth,
            float srcHeight,
            ComGraphicsUnit srcUnit)
        {
            _graphics.DrawImage(
                image,
                destRect.ToRectangleF(),
                new RectangleF(srcX, srcY, srcWidth, srcHeight).ToRectangleF(),
                srcUnit.ToGraphicsUnit());
        }

        /// <summary>
        /// The draw line 2 pt.
        /// </summary>
        /// <param name="pen">
        /// The pen.
        /// </param>
        /// <param name="pt1">
        /// The pt 1.
        /// </param>
        /// <param name="pt2">
        /// The pt 2.
        /// </param>
        public void DrawLine2Pt(Pen pen, Point pt1, Point pt2)
        {
            _graphics.DrawLine(pen, pt1, pt2);
        }

        /// <summary>
        /// The draw line 2 ptf.
        /// </summary>
        /// <param name="pen">
        /// The pen.
        /// </param>
        /// <param name="pt1">
        /// The pt 1.
        /// </param>
        /// <param name="pt2">
        /// The pt 2.
        /// </param>
        public void DrawLine2Ptf(Pen pen, PointF pt1, PointF pt2)
        {
            _graphics.DrawLine(pen, pt1, pt2);
        }

        /// <summary>
        /// The draw line 4 f.
        /// </summary>
        /// <param name="pen">
        /// The pen.
        /// </param>
        /// <param name="x1">
        /// The x 1.
        /// </param>
        /// <param name="y1">
        /// The y 1.
        /// </param>
        /// <param name="x2">
        /// The x 2.
        /// </param>
        /// <param name="y2">
        /// The y 2.
        /// </param>
        public void DrawLine4F(Pen pen, float x1, float y1, float x2, float y2)
        {
            _graphics.DrawLine(pen, x1, y1, x2, y2);
        }

        /// <summary>
        /// The draw line 4 i.
        /// </summary>
        /// <param name="pen">
        /// The pen.
        /// </param>
        /// <param name="x1">
        /// The x 1.
        /// </param>
        /// <param name="y1">
        /// The y 1.
        /// </param>
        /// <param name="x2">
        /// The x 2.
        /// </param>
        /// <param name="y2">
        /// The y 2.
        /// </param>
        public override void DrawLine4I(Pen pen, int x1, int y1, int x2, int y2)
        {
            _graphics.DrawLine(pen, x1, y1, x2, y2);
        }

        /// <summary>
        /// The draw lines.
        /// </summary>
        /// <param name="pen">
        /// The pen.
        /// </param>
        /// <param name="points">
        /// The points.
        /// </param>
        protected override void DrawLines(Pen pen, System.Drawing.Point[] points)
        {
            _graphics.DrawLines(pen, points);
        }

        protected override void DrawLines(Pen pen, PointF[] points)
        {
            _graphics.DrawLines(pen, points);
        }
        /// <summary>
        /// The draw path.
        /// </summary>
        /// <param name="pen">
        /// The pen.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        public void DrawPath(Pen pen, GraphicsPath path)
        {
            _graphics.DrawPath(pen, path);
        }

        /// <summary>
        /// The draw pie f.
        /// </summary>
        /// <param name="pen">
        /// The pen.
        /// </param>
        /// <param name="x">
        /// The x.
        /// </param>
        /// <param name="y">
        /// The y.
        /// </param>
        /// <param name="width">
        /// The width.
        /// </param>
        /// <param name="height">
        /// The height.
        /// </param>
        /// <param name="startAngle">
        /// The start angle.
        /// </param>
        /// <param name="sweepAngle">
        /// The sweep angle.
        /// </param>
        public override void DrawPie6F(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
            _graphics.DrawPie(
                pen,
                x,
                _graphics.Transform.Elements[ScaleYIndex] < 0 ? y - height : y,
                width,
                height,
                startAngle,
                sweepAngle);
        }

        /// <summary>
        /// The draw rectangle 4 f.
        /// </summary>
        /// <param name="pen">
        /// The pen.
        /// </param>
        /// <param name="x">
        /// The x.
        /// </param>
        /// <param name="y">
        /// The y.
        /// </param>
        /// <param name="width">
        /// The width.
        /// </param>
        /// <param name="height">
        /// The height.
        /// </param>
        public override void DrawRectangle4F(Pen pen, float x, float y, float width, float height)
        {
            _graphics.DrawRectangle(
                pen,
                x,
                _graphics.Transform.Elements[ScaleYIndex] < 0 ? y - height : y,
                width,
                height);
        }

        /// <summary>
        /// The draw rectangle rect.
        /// </summary>
        /// <param name="pen">
        /// The pen.
        /// </param>
        /// <param name="rect">
        /// The rect.
        /// A rectangle based on CSSCommon.
        /// </param>
        public void DrawRectangleRect(Pen pen, Rect rect)
        {
            // With a flipped Y axis, Bottom is the lower logical edge and becomes the GDI+ origin.
            // Math.Abs keeps the extents non-negative whichever edge is larger. For example, Top
            // 500 and Bottom 400 give origin 400 and height 100.
            _graphics.DrawRectangle(
                pen,
                rect.Left,
                _graphics.Transform.Elements[ScaleYIndex] < 0 ? rect.Bottom : rect.Top,
                Math.Abs(rect.Right - rect.Left),
                Math.Abs(rect.Bottom - rect.Top));
        }

        /// <summary>
        /// The draw string.
        /// </summary>
        /// <param name="s">
        /// The s.
        /// </param>
        /// <param name="font">
        /// The font.
        /// </param>
        /// <param name="brush">
        /// The brush.
        /// </param>
        /// <param name="layoutRect">
        /// The layout rect.
        /// The layout rectangle is based on CSSCommon. It will be converted to System.Drawing.RecangleF.
        /// </param>
        /// <param name="format">
        /// The format.
        /// </param>
        public void DrawStringRect(string s, Font font, Brush brush, Rect layoutRect, StringFormat format)
        {
            // Under a flipped Y axis, text would be drawn mirrored. The axis is flipped back for
            // the call, and the rectangle is negated so it lands on the same device rows.
            if (_graphics.Transform.Elements[ScaleYIndex] < 0)
            {
                layoutRect.Top = layoutRect.Top * -1;
                layoutRect.Bottom = layoutRect.Bottom * -1;
                // ScaleTransform prepends, so a logical y of -500 maps back to +500 before the
                // existing transform is applied.
                _graphics.ScaleTransform(1, -1);
                _graphics.DrawString(
                    s,
                    font,
                    brush,
                    layoutRect.ToRectangle(),
                    format);
                // A second (1,-1) flip cancels the first, which restores the transform. The return
                // keeps the text from being drawn twice.
                _graphics.ScaleTransform(1, -1);
                return;
            }

            _graphics.DrawString(
                s,
                font,
                brush,
                layoutRect.ToRectangle(),
                format);
        }

        /// <summary>
        /// The draw string 2 F.
        /// </summary>
        /// <param name="s">
        /// The s.
        /// </param>
        /// <param name="font">
        /// The font.
        /// </param>
        /// <param name="brush">
        /// The brush.
        /// </param>
        /// <param name="x">
        /// The x.
        /// </param>
        /// <param name="y">
        /// The y.
        /// </param>
        public override void DrawString2F(string s, Font font, Brush brush, float x, float y)
        {
            if (_graphics.Transform.Elements[ScaleYIndex] < 0)
            {
                // Same rule as DrawStringRect: y 300 becomes -300, and the prepended flip maps it
                // back to 300, so the position is unchanged while the glyphs stay upright.
                y *= -1;
                _graphics.ScaleTransform(1, -1);
                _graphics.DrawString(
                    s,
                    font,
                    brush,
                    x,
                    y);
                // Undoes the temporary flip; this must run before returning.
                _graphics.ScaleTransform(1, -1);
                return;
            }

            _graphics.DrawString(
                s,
                font,
                brush,
                x,
                y);
        }

        /// <summary>
        /// The fill path.
        /// </summary>
        /// <param name="brush">
        /// The brush.
        /// </param>
        /// <param name="path">
        /// The path. 
        /// </param>
        public void FillPath(Brush brush, GraphicsPath path)
        {
            _graphics.FillPath(brush, path);
        }

        /// <summary>
        /// The fill rect.
        /// </summary>
        /// <param name="brush">
        /// The brush. 
        /// </param>
        /// <param name="rect">
        /// The rect.
        /// A rectangle based on CSSCommon. 
        /// </param>
        /// <remarks>
        /// This function will convert Rect to System.Drawing.Rectangle.
        /// </remarks>
        public void FillRect(Brush brush, Rect rect)
        {
            // Uses the same edge choice and Math.Abs extents as DrawRectangleRect.
            _graphics.FillRectangle(
                brush, 
                rect.Left,
                _graphics.Transform.Elements[ScaleYIndex] < 0 ? rect.Bottom : rect.Top,
                Math.Abs(rect.Right - rect.Left),
                Math.Abs(rect.Bottom - rect.Top)); 
        }

        /// <summary>
        /// The fill rectangle.
        /// </summary>
        /// <param name="brush">
        /// The brush.
        /// </param>
        /// <param name="rect">
        /// The rect.
        /// </param>
        public void FillRectangle(Brush brush, Rectangle rect)
        {
            _graphics.FillRectangle(brush, rect);
        }

        /// <summary>
        /// The fill rectangle f.
        /// </summary>
        /// <param name="brush">
        /// The brush.
        /// </param>
        /// <param name="rect">
        /// The rect.
        /// A rectangle based on CSSCommon. 
        /// </param>
        public void FillRectangleF(Brush brush, RectangleF rect)
        {
            _graphics.FillRectangle(brush, rect.ToRectangleF());
        }

        /// <summary>
        /// The fill rectangle f.
        /// </summary>
        /// <param name="brush">
        /// The brush.
        /// </param>
        /// <param name="rect">
        /// The rect.
        /// </param>
        public void FillRectangleF(Brush brush, System.Drawing.RectangleF rect)
        {
            _graphics.FillRectangle(brush, rect);
        }

        public override void LogicPtsToDevicePtsPt(ref System.Drawing.Point point)
        {
            // Scale first, then ViewportOrigin; the transform's own offsets are not used. For
            // example, with scale 2 and origin 100, an X of 100 maps to 300. This is the inverse
            // of DevicePtsToLogicPtsPt.
            point.X = (int)Math.Round(point.X * _graphics.Transform.Elements[ScaleXIndex] + ViewportOrigin.X);
            point.Y = (int)Math.Round(point.Y * _graphics.Transform.Elements[ScaleYIndex] + ViewportOrigin.Y);
        }

        public void LogicPtsToDevicePtsPtf(ref System.Drawing.PointF point)
        {
            point.X = point.X * _graphics.Transform.Elements[ScaleXIndex] + ViewportOrigin.X;
            point.Y = point.Y * _graphics.Transform.Elements[ScaleYIndex] + ViewportOrigin.Y;
        }

        public override System.Drawing.SizeF MeasureString(string text, Font font)
        {
            return _graphics.MeasureString(text, font);
        }

        public SizeF MeasureStringPt(
            string text,
            Font font,
            PointF origin,
            StringFormat stringFormat)
        {
            return _graphics.MeasureString(
                text,
                font,
                origin,
                stringFormat);
        }

        public bool RectVisible(Rect rect)
        {
            // The test runs against the clip region in its own coordinates, with no transform
            // applied.
            return _graphics.Clip.IsVisible(rect.ToRectangle());
        }

        /// <summary>
        /// Must pair with an earlier Save in last-in-first-out order. The four stacks and the GDI+
        /// state are popped together so they stay in step. A state object from another class fails
        /// the cast.
        /// </summary>
        public override void Restore(AbstractGraphicsState graphicsState)
        {
            MapMode = PreviousMapMode.Pop();
            ViewportOrigin = PreviousViewportOrigin.Pop();
            WindowOrigin = PreviousWindowOrigin.Pop();
            CurrentClipRect = PreviousClipRect.Pop();
            _graphics.Restore(((DeviceContextGraphicsState)graphicsState).DevContGraphicsState);
        }

        public void RotateAt(double angle, System.Drawing.Point point)
        {
            // Graphics.Transform returns a copy, so the rotation only takes effect once the copy
            // is assigned back. Matrix.RotateAt prepends.
            var currentTransform = _graphics.Transform;
            currentTransform.RotateAt((float)angle, point);
            _graphics.Transform = currentTransform;
        }

        public override AbstractGraphicsState Save()
        {
            // The same four values are popped by Restore in matching order.
            PreviousMapMode.Push(MapMode);
            PreviousViewportOrigin.Push(ViewportOrigin);
            PreviousWindowOrigin.Push(WindowOrigin);
            PreviousClipRect.Push(CurrentClipRect);

            AbstractGraphicsState graphicsState = new DeviceContextGraphicsState();
            ((DeviceContextGraphicsState)graphicsState).DevContGraphicsState = _graphics.Save();
            return graphicsState;
        }

        public void ScaleTransform(float sx, float sy)
        {
            // In Isotropic or Anisotropic mode, SetMapMode is re-run so it records the new scale
            // elements and rebuilds the transform from them. Any rotation or extra translation
            // applied earlier is dropped by that rebuild.
            _graphics.ScaleTransform(sx, sy);

            if (MapMode == MappingModes.Anisotropic ||
                MapMode == MappingModes.Isotropic)
            {
                SetMapMode(MapMode);
            }
        }

        private void SetClip()
        {
            // Converts CurrentClipRect from device units to logical units: subtract
            // ViewportOrigin, divide by scale, then add WindowOrigin. For example, Left 300,
            // origin 100, scale 2 and window origin 10 give (300-100)/2+10 = 110.
            var rect = default(RectF);
            rect.Left = CurrentClipRect.Left;
            rect.Top = CurrentClipRect.Top;
            rect.Right = CurrentClipRect.Right;
            rect.Bottom = CurrentClipRect.Bottom;
            
            rect.Left = rect.Left - ViewportOrigin.X;
            rect.Top = rect.Top - ViewportOrigin.Y;

            rect.Right = rect.Right - ViewportOrigin.X;
            rect.Bottom = rect.Bottom - ViewportOrigin.Y;

            // above converts to page units
            rect.Left = rect.Left / _graphics.Transform.Elements[ScaleXIndex];
            rect.Top = rect.Top / _graphics.Transform.Elements[ScaleYIndex];

            rect.Right = rect.Right / _graphics.Transform.Elements[ScaleXIndex];
            rect.Bottom = rect.Bottom / _graphics.Transform.Elements[ScaleYIndex];

            rect.Left = rect.Left + WindowOrigin.X;
            rect.Top = rect.Top + WindowOrigin.Y;

            rect.Right = rect.Right + WindowOrigin.X;
            rect.Bottom = rect.Bottom + WindowOrigin.Y;
            
            // Uses the same flipped-Y edge choice and Math.Abs extents as the rectangle methods.
            _graphics.Clip = new System.Drawing.Region(
                new System.Drawing.RectangleF(
                    rect.Left,
                    _graphics.Transform.Elements[ScaleYIndex] < 0 ? rect.Bottom : rect.Top,
                    Math.Abs(rect.Right - rect.Left),
                    Math.Abs(rect.Bottom - rect.Top)));
        }

        public sealed override MappingModes SetMapMode(MappingModes newMapMode)
        {
            // The DC mode is set only long enough to read the extents and origins GDI computes for
            // it, and is then restored.
            var hdc = _graphics.GetHdc();
            // save the current map mode and set the new map mode
            var savedMapMode = GdiFunctions.SetMapMode(hdc, (int)newMapMode);
            Size windowSize;
            GdiFunctions.GetWindowExtEx(hdc, out windowSize);
            System.Drawing.Point windowOrigin;
            GdiFunctions.GetWindowOrgEx(hdc, out windowOrigin);
            Size viewportSize;
            GdiFunctions.GetViewportExtEx(hdc, out viewportSize);
            System.Drawing.Point viewportOrigin;
            GdiFunctions.GetViewportOrgEx(hdc, out viewportOrigin);
            GdiFunctions.SetMapMode(hdc, savedMapMode);
            // Graphics calls fail while the handle is held, so the release must come before any
            // further _graphics use.
            _graphics.ReleaseHdc(hdc);

            if (newMapMode == MappingModes.Anisotropic ||
                newMapMode == MappingModes.Isotropic)
            {
                // The current scale is kept only when the same Isotropic or Anisotropic mode is
                // applied again. Entering either mode from another mode applies no scale.
                if (newMapMode == MapMode)
                {
                    ScaleXIsoAnisotropic = _graphics.Transform.Elements[ScaleXIndex];
                    ScaleYIsoAnisotropic = _graphics.Transform.Elements[ScaleYIndex];
                }
            }

            // The rebuild matches GDI's mapping, since each call prepends: subtract the window
            // origins, scale, then add the viewport origins. For example, window origin 10, scale
            // 2 and viewport origin 100 map a logical 60 to (60-10)*2+100 = 200.
            _graphics.ResetTransform();
            _graphics.TranslateTransform(viewportOrigin.X, viewportOrigin.Y);
            _graphics.TranslateTransform(ViewportOrigin.X, ViewportOrigin.Y);

            if (newMapMode == MappingModes.Anisotropic || newMapMode == MappingModes.Isotropic)
            {
                if (newMapMode == MapMode)
                {
                    _graphics.ScaleTransform(ScaleXIsoAnisotropic, ScaleYIsoAnisotropic);
                }
            }
            else
            {
                if (newMapMode != MappingModes.Anisotropic && 
                    newMapMode != MappingModes.Isotropic)
                {
                    // For fixed modes, the scale is the ratio of GDI's extents. Text mode gives 1.
                    // Modes whose positive y points up give a negative Y scale, which the
                    // flipped-axis checks elsewhere detect.
                    _graphics.ScaleTransform(
                        (float)viewportSize.Width / (float)windowSize.Width,
                        (float)viewportSize.Height / (float)windowSize.Height);
                }
            }

            // last transform
            _graphics.TranslateTransform(-windowOrigin.X, -windowOrigin.Y);
            _graphics.TranslateTransform(-WindowOrigin.X, -WindowOrigin.Y);

            // Pixel units stop GDI+ from adding its own unit scaling on top of the matrix.
            _graphics.PageUnit = GraphicsUnit.Pixel;

            // An existing clip is re-derived, because SetClip converts CurrentClipRect through the
            // new transform.
            if (!_graphics.Clip.IsInfinite(_graphics))
            {
                SetClip();
            }

            // Save the old map mode and save the new map mode
            var returnMode = MapMode;
            MapMode = newMapMode;
            return returnMode;
        }

        public void TranslateTransform(float dx, float dy)
        {
            _graphics.TranslateTransform(dx, dy);
        }

        public void SetAnisotropicTransformation(
            RectangleF viewport, 
            RectangleF window)
        {
            SetAnisotropicTransformation(
                viewport.ToRectangleF(), 
                window.ToRectangleF());
        }

        #region Advanced rendering controls

        /// <summary>
        /// The graphics device uses the current viewport and the current window to map 
        /// points in world space to points in viewport space. Logical coordinates 
        /// will be translated to device coordinates. The Anisotropic mapping mode 
        /// allows you to specify arbitrary viewport extents (defined by the arguments 
        /// viewPort) and window extents (defined by the arguments window).
        /// </summary>
        public void SetAnisotropicTransformation(
            System.Drawing.RectangleF viewport, 
            System.Drawing.RectangleF window)
        {
            var viewportSize = viewport.Size;

            var windowSize = window.Size;

            // Zero extents are rejected because the window size is a divisor below, and a zero
            // viewport would zero the scale used as a divisor in later conversions. Negative sizes
            // pass and mirror the axis.
            if (viewportSize.Height == 0.0f || viewportSize.Width == 0.0f)
            {
                throw new ArgumentOutOfRangeException("viewport");
            }

            if (windowSize.Height == 0.0f || windowSize.Width == 0.0f)
            {
                throw new ArgumentOutOfRangeException("window");
            }

            // Change default mapping mode to be able to set Viewport and Window origins.
            SetMapMode(MappingModes.Text);

            var viewPortOrigin = viewport.Location;

            var windowOrigin = window.Location;
            
            // Transform to device
            _graphics.TranslateTransform(viewPortOrigin.X, viewPortOrigin.Y);
            // For example, a 200x100 viewport over a 100x200 window scales X by 2 and Y by 0.5.
            _graphics.ScaleTransform(
                viewportSize.Width / windowSize.Width, 
                viewportSize.Height / windowSize.Height);
            _graphics.TranslateTransform(-windowOrigin.X, -windowOrigin.Y);
        }
        #endregion

        #region GraphicsBase
        /// <summary>
        /// Sets the clip region.
        /// </summary>
        public override Region Clip
        {
            set
            {
                // Only the bounding box is kept, so a non-rectangular region clips to its bounds.
                // The value is treated as device units by SetClip.
                CurrentClipRect = value.GetBounds(_graphics);
                SetClip();
            }
        }

        /// <summary>
        /// Gets the horizontal resolution of the graphics in dots per inch.
        /// </summary>
        public int DpiX
        {
            get
            {
                // The cast truncates a fractional DPI.
                return (int)_graphics.DpiX;
            }
        }

        /// <summary>
        /// Gets the vertical resolution of the graphics in dots per inch.
        /// </summary>
        public int DpiY
        {
            get
            {
                return (int)_graphics.DpiY;
            }
        }

        /// <summary>
        /// Gets the horizontal and vertical size of the device in pixels.
        /// </summary>
        public Size Resolution
        {
            get
            {
                // The handle must be released before any other Graphics call.
                var hdc = _graphics.GetHdc();
                var resoltionOfTheDevice = new Size
                    {
                        Width = GdiFunctions.GetDeviceCaps(hdc, (int)DeviceCapsIndex.Horizontal),
                        Height = GdiFunctions.GetDeviceCaps(hdc, (int)DeviceCapsIndex.Vertical)
                    };
                _graphics.ReleaseHdc(hdc);

                return resoltionOfTheDevice;
            }
        }

        public void SetSmoothingMode(ObroRo.CSS.Renderer.ComTypes.SmoothingMode smoothingMode)
        {
            // Values with no match map to Default.
            _graphics.SmoothingMode = smoothingMode.ToGdiPlusSmoothingMode();
        }

        public ObroRo.CSS.Renderer.Wrappers.IMatrix Transform
        {
            // The wrapper holds a copy of the transform; changing it has no effect until it is
            // assigned back. The wrapper should be disposed by the receiver.
            get { return new MatrixWrapper(this._graphics.Transform); }
            // Assigning sets the matrix directly and bypasses the MapMode and origin bookkeeping
            // used by SetMapMode.
            set { _graphics.Transform = value.GetMatrixFromIMatrix(); }
        }

        public System.Drawing.SizeF MeasureStringHeight(string text, Font font, int width)
        {
            // The width is a wrap width; the returned height grows with the number of wrapped
            // lines.
            return _graphics.MeasureString(text, font, width);
        }

        public System.Drawing.SizeF MeasureStringHeightWithFormat(string text, Font font, int width, StringFormat stringFormat)
        {
            return _graphics.MeasureString(text, font, width, stringFormat);
        }

        public SizeF MeasureCharCount(string text, Font font, int width, int height, StringFormat format, out int charCount)
        {
            int ignoreThis;
            // charCount gets the characters that fit inside width by height; the filled line count
            // is discarded.
            return _graphics.MeasureString(text, font, new SizeF(width, height), format, out charCount, out ignoreThis);
        }
        #endregion
    }
}
