/*
 * Wraps a GDI+ Matrix behind IMatrix. DeviceContextGraphics.Transform builds one around the
 * current transform, and its setter unwraps it through GetMatrixFromIMatrix.
 */
namespace ObroRo.CSS.Renderer.Wrappers
{
    using System.Drawing.Drawing2D;

    /// <summary>
    /// The MatrixWrapper class represents a 3-by-3 geometric transformation matrix.
    /// PdfSharp doesn't have its own matrix class (http://pdfsharp.com/PDFsharp/index.php?option=com_fireboard&Itemid=53&func=view&catid=7&id=4026).
    /// </summary>
    public sealed class MatrixWrapper : IMatrix
    {
        /// <summary>
        /// Matrix.Elements is ordered m11, m12, m21, m22, dx, dy, so index 0 is m11 and index 3 is
        /// m22.
        /// </summary>
        private const int ScaleXIndex = 0;
        private const int ScaleYIndex = 3;
        private readonly Matrix _matrix;
        private bool _disposed;

        public MatrixWrapper()
        {
            _matrix = new Matrix();
        }

        public MatrixWrapper(Matrix matrix)
        {
            // Keeps the caller's matrix itself, so Dispose later disposes that same instance.
            _matrix = matrix;
        }

        public Matrix GetMatrixFromIMatrix()
        {
            return _matrix;
        }

        public float OffsetX
        {
            get
            {
                return this._matrix.OffsetX;
            }
        }

        public float OffsetY
        {
            get
            {
                return this._matrix.OffsetY;
            }
        }

        public void Scale2F(float scaleX, float scaleY)
        {
            // Scales the wrapped matrix in place, using GDI+'s default prepend order.
            this._matrix.Scale(scaleX, scaleY);
        }

        public float ScaleX
        {
            get
            {
                // Reads only m11, so under a rotation this is not the true horizontal scale.
                return this._matrix.Elements[ScaleXIndex];
            }
        }

        public float ScaleY
        {
            get
            {
                return this._matrix.Elements[ScaleYIndex];
            }
        }

        public void Dispose()
        {
            // The flag makes a second Dispose call a no-op.
            if (!_disposed)
            {
                _matrix.Dispose();
                _disposed = true;
            }
        }
    }
}
