using System.Runtime.InteropServices;

namespace ObroRo.CSS.CPRControls
{
    /// <summary>
    /// Indicates where a column, row or cell is located.
    /// </summary>
    [ComVisible(false)]
    public enum CPRHitPosition
    {
        /// <summary>
        /// ComVisible(false) keeps this enum out of the type library. Undefined is the default
        /// value, 0.
        /// </summary>
        Undefined,
        Navigation
    }
}
