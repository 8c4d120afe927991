using System.Drawing;
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Printing
{
    /// <summary>
    /// <para>Interface IPrintTask is hosted by ActiveX control belonging to the External.NET control</para>
    /// assembly. It is implemented by the CodeStatDataModel native assembly.
    /// <seealso cref="ObroRo.SDK.Printing.PrintTask"/>
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [ComVisible(true), Guid("FD0553F1-5823-4770-B492-DC4C6EA1EABD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPrintTask
    {
        /// <summary>
        /// Draws onto a native device context handle, offset by left and top.
        /// </summary>
        void Print(System.IntPtr hdc, int left, int top);

        #region Properties
        int TotalPages { get; }

        /// <summary>
        /// The size is a System.Drawing.Size with whole-number width and height.
        /// </summary>
        Size PageSize { get; }

        bool HasMorePages { get; }
        #endregion
    }
}
