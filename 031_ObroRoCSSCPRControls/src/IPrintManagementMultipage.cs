using System.Runtime.InteropServices;

namespace ObroRo.CSS.CPRControls
{
    /// <summary>
    /// Management interface for the CPR controls to implement the necessary support for multipage printing.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("938642F9-CC55-440D-BE94-63ACB566F2CA")]
    public interface IPrintManagementMultipage : IPrintManagement
    {
        /// <summary>
        /// Gets or sets the top visible row.
        /// </summary>
        /// <value>The top visible row.</value>
        [DispId(303)]
        int TopVisibleRow { get; set; }

        /// <summary>
        /// Gets or sets the visible row count.
        /// </summary>
        /// <value>The visible row count.</value>
        [DispId(304)]
        int VisibleRowCount { get; set; }

        /// <summary>
        /// Calculates the required height to print all the rows specified.
        /// </summary>
        /// <param name="topVisibleRow">The top visible row.</param>
        /// <param name="heightInDeviceUnits">The available vertical height in device units.</param>
        /// <returns>The number of visible rows.</returns>
        [DispId(305)]
        int CalculateVisibleRows(int topVisibleRow, int heightInDeviceUnits);

        /// <summary>
        /// Calculates the required height to print the specified number of rows.
        /// </summary>
        /// <param name="topVisibleRow">The top visible row.</param>
        /// <param name="rowCount">The row count.</param>
        /// <returns>The number of visible rows.</returns>
        [DispId(306)]
        int CalculateRequiredHeight(int topVisibleRow, int rowCount);
    }
}
