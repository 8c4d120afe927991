using System.Runtime.InteropServices;

namespace ObroRo.CSS.CPRControls.CPRPeriodicQuikView
{
    /// <summary>
    /// Interface for the CPR periodic quik view OCX.
    /// </summary>
    [ComVisible(true)]
    [Guid("D7CA9248-5E6A-4394-867F-F975A2E2400F")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICPRPeriodicQuikView
    {
        /// <summary>
        /// Gets the periodic table.
        /// </summary>
        [DispId(301)]
        ICPRPeriodicQuikViewGrid PeriodicQuikViewGrid { get; }

        /// <summary>
        /// Sets the title.
        /// </summary>
        [DispId(302)]
        string Title { get; set; }

        /// <summary>
        /// Sets the background color.
        /// </summary>
        [DispId(303)]
        int BackgroundColor { get; set; }

        /// <summary>
        /// Invalidates the specified invalidate children.
        /// </summary>
        /// <param name="invalidateChildren">if set to <c>true</c> [invalidate children].</param>
        [DispId(304)]
        void Invalidate(bool invalidateChildren);
    }
}
