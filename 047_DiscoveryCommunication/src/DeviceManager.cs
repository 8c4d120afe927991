/*
 * Enumerates USB devices and lets the device manager track only those exposing the expected vendor
 * interface. FillDeviceInfoList opens each device found under DeviceGuid and probes it with
 * UsbUtils.IsDeviceDiscovery. Devices that pass are handed, still open, to a new DeviceInfo, and
 * the rest are disposed. DeviceArrivedThread runs the same probe on a newly arrived device path
 * before passing the arrival to the base class.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Discovery.Communication.Entities;
using Discovery.Communication.Requests;
using Discovery.UsbCommunication;
using ObroRo.CSS.ToolBox;
using ObroRo.Device.Communication;
using ObroRo.Device.Communication.Abstract;

namespace Discovery.Communication
{
    /// <summary>
    /// Discovery device manager class.
    /// </summary>
    [ComVisible(true), ProgId("RS10v1DiscoveryCommunication.DeviceManager"), ClassInterface(ClassInterfaceType.None),
    ComSourceInterfaces(typeof(IDeviceManagerEvents)), Guid("D5BA65BE-F929-49CD-8324-C595528E8393")]
    public class DeviceManager : DeviceManagerBase
    {
        /// <summary>
        /// Device manager constructor.
        /// </summary>
        public DeviceManager() : base("742DECBF-373E-4711-94F9-74C03581524C") 
        {
        }
        
        /// <summary>
        /// Reads the USB device list and adds the Discovery devices found to <paramref name="deviceInfoList"/>.
        /// </summary>
        protected override void FillDeviceInfoList(DeviceInfoList deviceInfoList)
        {
            try
            {
                foreach (UsbDeviceInfo usbDeviceInfo in UsbDevice.GetDevices(DeviceGuid))
                {
                    UsbDevice usbDevice = new UsbDevice(usbDeviceInfo.DevicePath);
                    // close stays true unless ownership of usbDevice passes to the new DeviceInfo.
                    // The finally block therefore disposes every device that was rejected or whose
                    // probe threw.
                    bool close = true;
                    try
                    {
                        if (UsbUtils.IsDeviceDiscovery(usbDevice))
                        {
                            deviceInfoList.Add(new DeviceInfo(usbDevice, usbDeviceInfo.DevicePath, this));
                            close = false;
                        }
                    }
                    finally
                    {
                        if(close)
                        {
                            usbDevice.Dispose();
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                ObroRo.CSS.ToolBox.LogHelper.Logger.LogError(ex);
                // The error is logged and rethrown, and entries already added to deviceInfoList
                // are not removed by this method.
                throw;
            }
        }

        protected override void DeviceArrivedThread(object sender, DoWorkEventArgs e)
        {
            ArrivedEventArgs eArrived = (ArrivedEventArgs)e.Argument;
            // The probe handle is disposed before base.DeviceArrivedThread runs, so it is never
            // passed on. A device that fails the probe returns early, and the base handler is not
            // called for it.
            using (var usbDevice = new UsbDevice(eArrived.DevicePath))
            {
                if (!UsbUtils.IsDeviceDiscovery(usbDevice))
                {
                    return;
                }
            }
            base.DeviceArrivedThread(sender, e);
        }
    }
}
