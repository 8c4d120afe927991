using System.Runtime.InteropServices;

namespace ObroRo.SDK
{
    /// <summary>
    /// Provides a COM interface to access the CODE-STAT Viewer.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("918B788B-B9EB-40FD-9789-6E5E56417B6F")]
    public interface ICaseViewer
    {
        /// <summary>
        /// Opens the administration dialog.
        /// </summary>
        void ShowAdministration();

        /// <summary>
        /// Opens the case view by SYSALIO file.
        /// </summary>
        /// <param name="sysalioFile">Path to a LIFEPAK CORE Code Summary File (SYSALIO).</param>
        /// <param name="uiSettings">The memento which represents the view state.</param>
        void ShowCaseViewer(string sysalioFile, ref string uiSettings);
    }
}
