namespace ObroRo.CSS.Renderer.DeviceContextRenderer
{
    using System;

    /// <summary>
    /// The device context renderer class.
    /// </summary>
    public class DeviceContextRenderer : IRenderer
    {
        /// <summary>
        /// The device context graphics.
        /// </summary>
        private readonly DeviceContextGraphics _deviceContextGraphics;

        /// <summary>
        /// Indicator whether the class was already disposed.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the DeviceContextRenderer class.
        /// </summary>
        /// <param name="hdc">The handle to the device context.</param>
        public DeviceContextRenderer(IntPtr hdc)
        {
            // Same check as in the factory, so a renderer constructed directly also never wraps a
            // zero handle.
            if (IntPtr.Zero == hdc)
            {
                throw new ArgumentNullException();
            }

            // The renderer owns this graphics object and releases it in Dispose.
            _deviceContextGraphics = new DeviceContextGraphics(hdc);
            _disposed = false;
        }

        /// <summary>
        /// Adds the report.
        /// </summary>
        /// <param name="report">The report.</param>
        public void AddReport(string report)
        {
        }

        /// <summary>
        /// Adds the report section.
        /// </summary>
        /// <param name="reportSection">The report section.</param>
        public void AddReportSection(string reportSection)
        {
        }

        /// <summary>
        /// Deletes the last page.
        /// </summary>
        public void DeleteLastPage()
        {
        }

        /// <summary>
        /// Dispose the DeviceContextRenderer instance.
        /// </summary>
        public void Dispose()
        {
            // Calls after the first do nothing, because the _disposed flag is already set.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets the graphics.
        /// </summary>
        /// <value>
        /// The graphics.
        /// </value>
        public IGraphics Graphics
        {
            get
            {
                return _deviceContextGraphics;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this object has table of contents.
        /// </summary>
        public bool HasTableOfContents
        {
            get
            {
                // Drawing to a device context keeps no table of contents. This matches the empty
                // bodies of the report, section, page-number and DeleteLastPage members of this
                // renderer.
                return false;
            }
        }

        /// <summary>
        /// Sets the report page number.
        /// </summary>
        /// <param name="reportPageNumber">The report page number.</param>
        public void SetReportPageNumber(int reportPageNumber)
        {
        }

        /// <summary>
        /// Sets the report section page number.
        /// </summary>
        /// <param name="reportSectionPageNumber">The report section page number.</param>
        public void SetReportSectionPageNumber(int reportSectionPageNumber)
        {
        }

        /// <summary>
        /// Dispose the DeviceContextRenderer instance.
        /// </summary>
        /// <param name="disposing">Indicator whether to dispose managed resources.</param>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The graphics object is released only on the disposing path. With disposing
                // false, only the flag is set.
                if (disposing)
                {
                    _deviceContextGraphics.Dispose();
                }

                _disposed = true;
            }
        }
    }
}
