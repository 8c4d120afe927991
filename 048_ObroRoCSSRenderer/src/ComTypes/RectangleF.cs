namespace ObroRo.CSS.Renderer.ComTypes
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Struct containing coordinates of the rectangle.
    /// </summary>
    [ComVisible(true), Guid("F93316C1-5FA2-4B81-BDB5-4FC23462E6B3")]
    public struct RectangleF
    {
        /// <summary>
        /// Left x coordinate.
        /// </summary>
        public float X;

        /// <summary>
        /// Top y coordinate.
        /// </summary>
        public float Y;

        /// <summary>
        /// Width of rectangle.
        /// </summary>
        public float Width;

        /// <summary>
        /// Height for rectangle.
        /// </summary>
        public float Height;

        /// <summary>
        /// Initializes a new instance of the RectangleF struct.
        /// </summary>
        /// <param name="x">Left x coordinate.</param>
        /// <param name="y">Top y coordinate.</param>
        /// <param name="width">width of rectangle.</param>
        /// <param name="height">height for rectangle.</param>
        public RectangleF(float x, float y, float width, float height)
        {
            // Unlike Rect, this holds an origin and a size rather than two corners. Nothing is
            // normalised, so a negative width or height is stored as given.
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }
    }
}
