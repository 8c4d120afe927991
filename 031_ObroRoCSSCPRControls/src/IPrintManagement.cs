using System.Runtime.InteropServices;

namespace ObroRo.CSS.CPRControls
{
    /// <summary>
    /// Management interface for the CPR controls to implement the necessary support for printing.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("65B2166E-6703-4D9A-B66F-6B5997D3D345")]
    public interface IPrintManagement
    {
        /// <summary>
        /// Prepares the control for printing. This method must be implemented by a control.
        /// This information is typically implemented in context with the printing management
        /// capabilities of LIFENET.
        /// </summary>
        [DispId(301)]
        void PrepareForPrinting();

        /// <summary>
        /// Restores the control after printing. This method must be implemented by a control.
        /// This information is typically implemented in context with the printing management
        /// capabilities of LIFENET.
        /// </summary>
        [DispId(302)]
        void RestoreAfterPrinting();
    }
}
