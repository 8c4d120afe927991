namespace ObroRo.CSS.Renderer.ComTypes
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Struct containing coordinates of the rectangle.
    /// </summary>
    [ComVisible(true), Guid("06B69AF4-271F-43D0-AD7C-874BAC69B1FA")]
    public struct Rect
    {
        /// <summary>
        /// Left x coordinate.
        /// </summary>
        public int Left;

        /// <summary>
        /// Top y coordinate.
        /// </summary>
        public int Top;

        /// <summary>
        /// Right x coordinate.
        /// </summary>
        public int Right;

        /// <summary>
        /// Bottom y coordinate.
        /// </summary>
        public int Bottom;

        /// <summary>
        /// Initializes a new instance of the Rect class.
        /// </summary>
        /// <param name="left">Left x coordinate.</param>
        /// <param name="top">Top y coordinate.</param>
        /// <param name="right">Right x coordinate.</param>
        /// <param name="bottom">Bottom y coordinate.</param>
        public Rect(int left, int top, int right, int bottom)
        {
            // Fields keep the order Left, Top, Right, Bottom, which is the layout COM callers see.
            // Reordering them changes that layout.
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// Gets the width of the rectangle.
        /// </summary>
        /// <returns>The width of the rectangle.</returns>
        public int GetWidth()
        {
            // Uses the absolute difference, so the width is never negative whichever side is
            // larger: Left 10 and Right 4 give 6.
            return Math.Abs(Right - Left);
        }

        /// <summary>
        /// Gets the height of the rectangle.
        /// </summary>
        /// <returns>The height of the rectangle.</returns>
        public int GetHeight()
        {
            // Same rule for height: Top 20 and Bottom 5 give 15.
            return Math.Abs(Bottom - Top);
        }
    }
}
