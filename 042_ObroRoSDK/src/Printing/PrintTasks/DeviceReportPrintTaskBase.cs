/*
 * Drives paging for device reports. A BeginPrint overload resolves the page size in pixels, resets
 * the paging state, runs the BeforeBeginPrint hook, and then calls the subclass's
 * BeginPrintInternal and UpdatePageSize. Each Print call advances to the next one-based page and
 * draws it through PrintInternal. It refreshes the page size only while pages remain. Subclasses
 * supply the rendering and sizing.
 */
using System;
using System.Drawing;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.SDK.Printing.PrintTasks
{
    /// <summary>
    /// Provides basic functionality for printing device report.
    /// </summary>
    internal abstract class DeviceReportPrintTaskBase : PrintTask
    {
        #region Constants

        /// <summary>
        /// The default page height in inch.
        /// </summary>
        public const float DefaultPageHeightInch = 11.0236225f; // 280 mm.

        /// <summary>
        /// The default page width in inch.
        /// </summary>
        public const float DefaultPageWidthInch = 7.874016f; // 200 mm.

        #endregion

        #region Fields

        /// <summary>
        /// The initializer value is always replaced by the constructor argument.
        /// </summary>
        private readonly bool _isLandscape = true;

        #endregion

        #region Constructors

        protected DeviceReportPrintTaskBase(bool isLandscape)
        {
            _isLandscape = isLandscape;
        }

        #endregion

        #region Properties

        protected SizeF DefaultPageSizeInch
        {
            get
            {
                // Landscape swaps the constants, giving about 11.02 by 7.87 inches instead of 7.87
                // by 11.02.
                return _isLandscape ? new SizeF(DefaultPageHeightInch, DefaultPageWidthInch) : new SizeF(DefaultPageWidthInch, DefaultPageHeightInch);
            }
        }

        #endregion

        #region Public methods

        public void BeginPrint(IntPtr hdc)
        {
            var sizeInPixels = GetReportSize(hdc);
            BeginPrint(hdc, sizeInPixels.Width, sizeInPixels.Height);
        }

        private Size GetReportSize(IntPtr hdc)
        {
            return InchToPixels(hdc, DefaultPageSizeInch);
        }

        /// <summary>
        /// Keeps the default pixel width for this orientation but uses the caller's height.
        /// </summary>
        public void BeginPrint(IntPtr hdc, int height)
        {
            var sizeInPixels = GetReportSize(hdc);
            BeginPrint(hdc, sizeInPixels.Width, height);
        }

        public void BeginPrint(IntPtr hdc, int width, int height)
        {
            // Resetting here lets the same task be started again after a finished run.
            CurrentPage = 0;
            HasMorePages = true;

            BeforeBeginPrint();
            // Height is passed before width to match BeginPrintInternal, the reverse of this
            // method's own parameter order.
            BeginPrintInternal(hdc, height, width);

            UpdatePageSize(hdc);
        }

        protected abstract void BeginPrintInternal(IntPtr hdc, int height, int width);
        protected virtual void BeforeBeginPrint() { }

        public override void Print(IntPtr hdc, int left, int top)
        {
            // The increment comes first, so PrintInternal gets pages 1 to TotalPages. With 3
            // pages, the third call prints page 3 and leaves HasMorePages false.
            CurrentPage++;
            PrintInternal(hdc, CurrentPage, left, top);
            HasMorePages = TotalPages - CurrentPage > 0;
            if (HasMorePages)
            {
                // UpdatePageSize prepares the size of the following page, so it is skipped after
                // the last one.
                UpdatePageSize(hdc);
            }
        }

        protected abstract void PrintInternal(IntPtr hdc, int currentPage, int left, int top);
        protected abstract void UpdatePageSize(IntPtr hdc);

        #endregion
    }
}
