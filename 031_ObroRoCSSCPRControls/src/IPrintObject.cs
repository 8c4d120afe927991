using System.Runtime.InteropServices;

namespace ObroRo.CSS.CPRControls
{
    /// <summary>
    /// Marks the controls that a report prints; nothing in these parts calls a member of it.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("9DCD958D-AE94-4026-846F-FD0018F73D63")]
    public interface IPrintObject
    {
    }
}
