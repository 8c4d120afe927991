using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ObroRo.SDK.Printing.PrintTasks
{
    /// <summary>
    /// This is the base class for all our internal print objects that we pass to the server.
    /// </summary>
    /// <remarks>
    /// To print, the remoting system is going to take an implementation of this class and send it
    /// to the server to print. It should be able to interact with each of the properties through the
    /// interface it needs to interact with it through.
    /// <para/>
    /// An *IMPORTANT* note about the remoting system used by the .NET remoting. This class is not
    /// remoted. Instead, it is basically handed over by value, with a proxy class in charge of
    /// forwarding the SDK calls to the object. For performance reasons, it is highly important
    /// to not put anything in this class or below that isn't supported by the remoting system.
    /// </remarks>
    internal abstract class PrintTask : IPrintTask
    {
        #region References
        // A good reference to WinForms GDI printing is http://support.microsoft.com/kb/322618. This
        // tutorial is helpful to remember that we are based in Inches, and that all the text placement
        // and sizes should remain consistent. Other tutorials may be on points (1/72. an inch), which is
        // not what we are using.
        #endregion

        /// <summary>
        /// This function is called to print the print job. By the time this function completes, your
        /// page should be printed.
        /// </summary>
        /// <param name="hdc">
        /// This is a GDI HDC handle to the output device. This should be magically used by all the
        /// standard .NET GDI+ calls to draw on that particular device (printer). For instance, the
        /// call to Graphics.FromHdc (IntPtr) should return a Graphics object that has been initialized
        /// with the output device that our object's print function chose as the display.
        /// <para/>
        /// By definition, in this case we use an INCHES (tenths) coordinate system.
        /// </param>
        /// <param name="left">The left portion of the page, in INCHES (tenths), to start print</param>
        /// <param name="top">The top portion of the page, in INCHES (tenths), to start print</param>
        public abstract void Print(IntPtr hdc, int left, int top);

        /// <summary>
        /// Converts the InchSize into pixel size.
        /// </summary>
        /// <remarks>
        /// The InchSize using the SizeF class, so we can print with hundreds of an inch.
        /// </remarks>
        public static Size InchToPixels(IntPtr hdc, SizeF sizeInch)
        {
            // TransformPoints works on points, so the size travels as one point from the page
            // origin. Width and height convert independently.
            var points = new PointF[] { new PointF(sizeInch.Width, sizeInch.Height) };
            // The Graphics wraps the caller's HDC and is disposed here, while the handle itself
            // stays with the caller.
            using (var g = Graphics.FromHdc(hdc))
            {
                // The unit is saved so it can be put back once the conversion is done.
                GraphicsUnit origPageUnit = g.PageUnit;
                // With inch page units, page coordinates are inches, so the transform yields
                // device pixels, e.g. 8.5 x 11 at 600 dpi gives 5100 x 6600.
                g.PageUnit = GraphicsUnit.Inch;
                g.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, points);
                g.PageUnit = origPageUnit;
            }

            // The casts truncate toward zero rather than round, e.g. 1275.9 pixels becomes 1275.
            return new Size((int)points[0].X, (int)points[0].Y);
        }

        /// <summary>
        /// The total number of pages that we think will result from this print job.
        /// </summary>
        /// <remarks>
        /// This should be the number of pages we think will result from this print job. Due to the
        /// generic nature of this SDK, we can't implement an accurate version, as that would require
        /// a copy of the full printing system on every side. Therefore, we will just go with a simple
        /// best guess and run with it.
        /// </remarks>
        public int TotalPages { get; protected set; }

        /// <summary>
        /// The CurrentPage method is called to set the next page that we want our
        /// app to print. See the notes above with on the <see cref="TotalPages"/>
        /// property. The same rules apply to this one.
        /// </summary>
        /// <remarks>
        /// We can multiple times, but when we set it back to zero we should restart with the first
        /// page.
        /// </remarks>
        protected int CurrentPage { get; set; }

        /// <summary>
        /// The maximum size of the page, in INCHES (tenths).
        /// </summary>
        public Size PageSize { get; protected set; }

        /// <summary>
        /// Tells if the object has more pages after each print job finishes.
        /// </summary>
        /// <remarks>
        /// This property is updated after each <see cref="Print"/> job to
        /// said if this object thinks there are more pages after the one it just printed.
        /// </remarks>
        public bool HasMorePages { get; protected set; }
    }
}
