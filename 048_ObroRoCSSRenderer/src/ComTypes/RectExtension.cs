namespace ObroRo.CSS.Renderer.ComTypes
{
    using System;
    using System.Drawing;

    /// <summary>
    /// The Rect extension class.
    /// </summary>
    public static class RectExtension
    {
        /// <summary>
        /// The Rect extension for converting into the Rectangle.
        /// </summary>
        /// <param name="rect">The rectangle to extend.</param>
        /// <returns>The Rectangle.</returns>
        public static Rectangle ToRectangle(this Rect rect)
        {
            // Only the size is made absolute, and the origin stays at Left and Top. Left 10 with
            // Right 4 gives X 10 and width 6, not X 4.
            return new Rectangle(rect.Left, rect.Top, Math.Abs(rect.Right - rect.Left), Math.Abs(rect.Bottom - rect.Top));
        }
    }
}
