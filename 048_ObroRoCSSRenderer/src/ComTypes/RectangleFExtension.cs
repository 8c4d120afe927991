namespace ObroRo.CSS.Renderer.ComTypes
{
    using System.Drawing;

    /// <summary>
    /// The rectangle extension.
    /// Provides conversion methods between CSSCommon.RectangleF and System.Drawing.RectangleF.
    /// </summary>
    public static class RectangleFExtension
    {
        #region Methods
        #region Public

        /// <summary>
        /// The to rectangle f.
        /// </summary>
        /// <returns>
        /// The result as <see cref="RectangleF"/>.
        /// </returns>
        public static System.Drawing.RectangleF ToRectangleF(this RectangleF rectF)
        {
            // Copied field by field. Negative or zero width and height pass through unchanged.
            return new System.Drawing.RectangleF { X = rectF.X, Y = rectF.Y, Width = rectF.Width, Height = rectF.Height };
        }
        #endregion
        #endregion
    }
}
