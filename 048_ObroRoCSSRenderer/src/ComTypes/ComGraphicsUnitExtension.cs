/*
 * Converts the COM-visible unit enum into GDI+ and PdfSharp unit types, a plain cast for GDI+ and
 * an explicit member switch for PdfSharp.
 */
namespace ObroRo.CSS.Renderer.ComTypes
{
    using System;

    public static class ComGraphicsUnitExtension
    {
        public static System.Drawing.GraphicsUnit ToGraphicsUnit(
            this ComGraphicsUnit comGraphicsUnit)
        {
            // The cast keeps the numeric value, so each member becomes the GraphicsUnit with the
            // same number, with no range check.
            return (System.Drawing.GraphicsUnit)comGraphicsUnit;
        }

        public static PdfSharp.Drawing.XGraphicsUnit ToXGraphicsUnit(this ComGraphicsUnit comGraphicsUnit)
        {
            switch (comGraphicsUnit)
            {
                case ComGraphicsUnit.Millimeter:
                    return PdfSharp.Drawing.XGraphicsUnit.Millimeter;
                case ComGraphicsUnit.Point:
                    return PdfSharp.Drawing.XGraphicsUnit.Point;
                case ComGraphicsUnit.Inch:
                    return PdfSharp.Drawing.XGraphicsUnit.Inch;
                // Pixel becomes Point in PdfSharp output, one pixel per point.
                case ComGraphicsUnit.Pixel:
                    return PdfSharp.Drawing.XGraphicsUnit.Point;
                // Any other value raises ArgumentException.
                default:
                    throw new ArgumentException("ComGraphicsUnit.ToXGraphicsUnit() failed!");
            }
        }
    }
}
