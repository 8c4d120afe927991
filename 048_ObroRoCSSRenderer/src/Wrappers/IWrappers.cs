/*
 * Declares COM-visible dual interfaces that wrap System.Drawing objects (matrix, pen, graphics
 * path, graphics surface) so COM clients can hold and manipulate them. Managed code can get the
 * underlying GDI+ object back through each wrapper's Get...From... method. The point-list
 * interfaces let a caller build a point array one point at a time. IGraphicsPath can then consume
 * an IPointFList directly.
 */
namespace ObroRo.CSS.Renderer.Wrappers
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.InteropServices;
    using Structs = ObroRo.CSS.Renderer.ComTypes;

    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [GuidAttribute("CE818665-5DDF-4F59-B720-06CABC7F67BC")]
    public interface IMatrix : IDisposable
    {
        Matrix GetMatrixFromIMatrix();
        float OffsetX { get; }
        float OffsetY { get; }
        void Scale2F(float scaleX, float scaleY);
        float ScaleX { get; }
        float ScaleY { get; }
    }

    [GuidAttribute("0E2709EF-0BE6-4B5A-BF7E-3FCCACDFD4BD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IPen : IDisposable
    {
        int Alignment { set; }
        /// <summary>
        /// Clone hands back another IPen wrapper, not a bare Pen.
        /// </summary>
        IPen Clone();
        int DashCap { set; }
        int DashStyle { set; }
        int EndCap { set; }
        Pen GetPenFromIPen();
        int LineJoin { set; }
        int StartCap { set; }
    }

    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    [GuidAttribute("276D4826-F2A8-4814-B352-668B2BF192DC")]
    public interface IGraphicsPath : IDisposable
    {
        void AddLine(PointF point1, PointF point2);
        void AddPolygon(PointF[] points);
        void AddPolygonFromIPointFList(IPointFList points);
        IGraphicsPath Clone();
        void CloseFigure();
        /// <summary>
        /// The bounds come back as the ComTypes RectangleF struct rather than
        /// System.Drawing.RectangleF.
        /// </summary>
        Structs.RectangleF GetBounds();
        GraphicsPath GetGrPathFromIGrPath();
        /// <summary>
        /// Transform takes a raw Drawing2D Matrix, so an IMatrix must first be unwrapped with
        /// GetMatrixFromIMatrix.
        /// </summary>
        void Transform(Matrix matrix);
    }

    [GuidAttribute("497EEF5E-9568-4BBA-A53D-DFE1320456D9")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IGraphicsWrapper : IDisposable
    {
        Region Clip { get; }
        void DrawImage(Image image, Point point);
        Graphics GetGrFromIGrWrapper();
        IntPtr GetHdc();
        void ReleaseHdc(IntPtr hdc);
    }

    /// <summary>
    /// Unlike the four wrappers above, the point-list interfaces do not extend IDisposable.
    /// </summary>
    [GuidAttribute("F908E5F6-5D40-4600-9C95-55CD48C1AF24")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IPointFList
    {
        // Methods
        void AddPoint(PointF point);
        PointF[] ToArray();
    }

    [GuidAttribute("EBCFEE0B-6C36-45DB-B48E-2DB8ACDD1558")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IPointList
    {
        void AddPoint(Point point);
        Point[] ToArray();
    }
}
