namespace ObroRo.CSS.Renderer.ComTypes
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defines a rectangle.
    /// </summary>
    [Guid("B94CAE48-5752-4634-B1F9-F4736B7064A1")]
    [ComVisible(true)]
    public struct RectF
    {
        /// <summary>
        /// The left.
        /// </summary>
        public float Left;

        /// <summary>
        /// The top.
        /// </summary>
        public float Top;

        /// <summary>
        /// The right.
        /// </summary>
        public float Right;

        /// <summary>
        /// The bottom.
        /// </summary>
        public float Bottom;

        /// <summary>
        /// Edges are stored, not a size, and no ordering is enforced. Top may exceed Bottom when
        /// the Y axis is flipped.
        /// </summary>
        public RectF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
