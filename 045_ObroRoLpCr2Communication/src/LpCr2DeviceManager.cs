/*
 * Narrows the generic device manager to one USB device model, identified by a fixed vendor and
 * product ID pair. Arrival and removal notifications are checked against that pair, and only
 * matching device paths are handed on to the base handlers. Enumeration builds the device list
 * from matching USB paths alone. The class is exposed to COM and raises its events through
 * IDeviceManagerEvents.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox;
using ObroRo.Device.Communication;
using ObroRo.Device.Communication.Abstract;
using ObroRo.Device.Communication.Utils;

namespace ObroRo.LpCr2.Communication
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach the object only through the interfaces it
    /// implements, and they receive events through the declared source interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IDeviceManagerEvents))]
    [Guid("5AD94E87-F62E-4349-A85F-C25CDF2774BB")]
    [ProgId("RS10v1LpCr2Communication.DeviceManager")]
    [ComVisible(true)]
    public class LpCr2DeviceManager : DeviceManagerBase
    {
        private const ushort VendorId = 0x0A21;
        private const ushort ProductId = 0x0050;

        public LpCr2DeviceManager()
            : base("A5DCBF10-6530-11D2-901F-00C04FB951ED")
        {
        }

        protected override void DeviceArrivedThread(object sender, DoWorkEventArgs e)
        {
            ArrivedEventArgs arrivedEventArgs = (ArrivedEventArgs) e.Argument;

            // Returning early leaves the arrival unhandled, so devices with any other vendor or
            // product ID never reach the base arrival handling.
            if (!IsDeviceLpCr2(arrivedEventArgs.DevicePath))
            {
                return;
            }
            base.DeviceArrivedThread(sender, e);
        }

        private static bool IsDeviceLpCr2(string devicePath)
        {
            return UsbDeviceHelper.IsDeviceWithVidAndPid(devicePath, VendorId, ProductId);
        }

        protected override void DeviceRemovedThread(object sender, DoWorkEventArgs e)
        {
            RemovedEventArgs removedEventArgs = (RemovedEventArgs) e.Argument;

            // The same filter applies on removal, so the base class is never told about removing a
            // device it was never given.
            if (!IsDeviceLpCr2(removedEventArgs.DevicePath))
            {
                return;
            }

            base.DeviceRemovedThread(sender, e);
        }

        protected override void FillDeviceInfoList(DeviceInfoList deviceInfoList)
        {
            try
            {
                // GetUsbDeviceList already receives the ID pair. The Where clause re-checks each
                // path with the same test, and any null result from CreateDeviceInfo is dropped
                // rather than added.
                deviceInfoList.AddRange(UsbDeviceHelper.GetUsbDeviceList(VendorId, ProductId)
                    .Where(IsDeviceLpCr2)
                    .Select(
                        path =>
                        {
                            return LpCr2DeviceInfo.CreateDeviceInfo(path, this);
                        })
                    .Where(
                        deviceInfo =>
                        {
                            return deviceInfo != null;
                        }));
            }
            catch (Exception ex)
            {
                // The error is logged, then rethrown with its original stack trace, so callers
                // still see the failure.
                LogHelper.Logger.LogError(ex, LogCategory.General);
                throw;
            }
        }
    }
}
