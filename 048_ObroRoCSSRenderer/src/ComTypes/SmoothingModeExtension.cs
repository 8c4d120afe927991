/*
 * Translates the ComTypes smoothing mode into the GDI+ and PdfSharp smoothing enums. Both methods
 * match member by member instead of casting, so the ComTypes numbers need not equal those of
 * either target enum. Any value they don't list falls through to Default, so neither method
 * throws.
 */
namespace ObroRo.CSS.Renderer.ComTypes
{
    using PdfSharp.Drawing;

    using SysSmoothingMode = System.Drawing.Drawing2D.SmoothingMode;

    /// <summary>
    /// Changes the ComTypes.SmoothingMode to Gdi and PdfSharp SmoothingMode.
    /// </summary>
    internal static class SmoothingModeExtension
    {
        /// <summary>
        /// Translates the ComTypes.SmoothingMode to Gdi+ SmoothingMode.
        /// </summary>
        public static SysSmoothingMode ToGdiPlusSmoothingMode(this SmoothingMode smoothingMode)
        {
            // Matching by name keeps the result correct even where SmoothingMode and the GDI+ enum
            // number their members differently.
            switch (smoothingMode)
            {
                case SmoothingMode.None:
                    return SysSmoothingMode.None;
                case SmoothingMode.HighSpeed:
                    return SysSmoothingMode.HighSpeed;
                case SmoothingMode.AntiAlias:
                    return SysSmoothingMode.AntiAlias;
                case SmoothingMode.HighQuality:
                    return SysSmoothingMode.HighQuality;
                // Invalid is passed through as Invalid rather than folded into Default.
                case SmoothingMode.Invalid:
                    return SysSmoothingMode.Invalid;
                // Default and any unlisted or out-of-range value end here.
                default:
                    return SysSmoothingMode.Default;
            }
        }

        /// <summary>
        /// Translates the ComTypes.SmoothingMode to PdfSharp SmoothingMode.
        /// </summary>
        public static XSmoothingMode ToPdfSharpSmoothingMode(this SmoothingMode smoothingMode)
        {
            // Uses the same member-by-member mapping as the GDI+ translation, listed in a
            // different order; order has no effect in a switch.
            switch (smoothingMode)
            {
                case SmoothingMode.AntiAlias:
                    return XSmoothingMode.AntiAlias;
                case SmoothingMode.HighQuality:
                    return XSmoothingMode.HighQuality;
                case SmoothingMode.HighSpeed:
                    return PdfSharp.Drawing.XSmoothingMode.HighSpeed;
                case SmoothingMode.None:
                    return PdfSharp.Drawing.XSmoothingMode.None;
                case SmoothingMode.Invalid:
                    return PdfSharp.Drawing.XSmoothingMode.Invalid;
                // Unmatched values give XSmoothingMode.Default, as in the GDI+ translation.
                default:
                    return XSmoothingMode.Default;
            }
        }
    }
}
