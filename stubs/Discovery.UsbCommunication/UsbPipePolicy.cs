// Stands in for UsbPipePolicy of Discovery.UsbCommunication, the WinUSB device layer (not available here).
namespace Discovery.UsbCommunication
{
    /// <summary>
    /// Transfer settings of a pipe.
    /// </summary>
    public class UsbPipePolicy
    {
        /// <summary>
        /// Milliseconds a transfer may take.
        /// </summary>
        public int PipeTransferTimeout { get; set; }
    }
}
