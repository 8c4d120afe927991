/*
 * Holds the GDI+ GraphicsState that Save stores and Restore casts back to pass to
 * Graphics.Restore.
 */
namespace ObroRo.CSS.Renderer.DeviceContextRenderer
{
    using System.Drawing.Drawing2D;

    public class DeviceContextGraphicsState : AbstractGraphicsState
    {
        #region Properties

        public GraphicsState DevContGraphicsState { get; set; }
        #endregion
    }
}
