using System;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using ObroRo.CSS.ToolBox;
using ObroRo.Device.Communication;
using ObroRo.Device.Communication.Abstract;
using ObroRo.Device.Communication.Utils;
using ObroRo.LpCr2.Communication.Service;

namespace ObroRo.LpCr2.Communication
{
    /// <summary>
    /// Control of a connected LpCr2 device. The device sends HTTP requests over the serial port of
    /// its USB connection: each request read from the port is handed to the HTTP server, which
    /// writes its response back into the port. The uploads received so far are the device's records.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("CFD4F99F-B844-4D44-90F0-C18CDF4903CA"), ComVisible(true)]
    public class DeviceControl : DeviceControlBase
    {
        /// <summary>
        /// How long the serving thread waits before it looks for request bytes again.
        /// </summary>
        private const int PollInterval = 50;

        private readonly SerialPort _serialPort;
        private readonly HttpServer _httpServer;
        private readonly Thread _servingThread;

        /// <summary>
        /// Held while a request is handled and while the records are read, because the upload
        /// repository has no locking of its own.
        /// </summary>
        private readonly object _synch = new object();
        private volatile bool _isDisposed;

        /// <summary>
        /// Opens the serial port of the device at <paramref name="devicePath"/> and starts serving
        /// its requests.
        /// </summary>
        internal DeviceControl(string devicePath, IDeviceDisconnectionNotifier disconnectionNotifier)
            : base(devicePath, disconnectionNotifier)
        {
            DeviceId = UsbDeviceHelper.GetSerialNumber(devicePath);
            _httpServer = HttpServer.Create(TimeSpan.Zero);
            _serialPort = new SerialPort(UsbDeviceHelper.GetAssociatedComPortName(devicePath));
            _serialPort.Open();
            _servingThread = new Thread(Serve) { IsBackground = true, Name = "LpCr2 HTTP server" };
            _servingThread.Start();
        }

        /// <summary>
        /// The device's identifier: the serial number of its USB connection, or null if it has none.
        /// </summary>
        public string DeviceId { get; private set; }

        /// <summary>
        /// A request is handled only once its first bytes have arrived, so the lock is not held
        /// while the device is silent. Protocol errors are answered by the server; any other
        /// error ends the serving.
        /// </summary>
        private void Serve()
        {
            try
            {
                while (!_isDisposed)
                {
                    if (_serialPort.BytesToRead == 0)
                    {
                        Thread.Sleep(PollInterval);
                        continue;
                    }
                    lock (_synch)
                    {
                        _httpServer.OnHttpRequestEventHandler(_serialPort.BaseStream, _serialPort.BaseStream);
                    }
                }
            }
            catch (Exception ex)
            {
                if (!_isDisposed)
                {
                    LogHelper.Logger.LogError(ex, LogCategory.General);
                }
            }
        }

        /// <summary>
        /// Gets the records the device has uploaded so far.
        /// </summary>
        public override IRecordDescriptorList GetPatientRecords()
        {
            lock (_synch)
            {
                var records = _httpServer.GetUploadData(this).ToList();
                var recordDescriptorList = new RecordDescriptorList(records.Count);
                recordDescriptorList.AddRange(records);
                return recordDescriptorList;
            }
        }

        /// <summary>
        /// The device takes its clock from the time the HTTP server sends it, so nothing is sent here.
        /// </summary>
        public override void AdjustTimeToSystemTime()
        {
        }

        /// <summary>
        /// Closing the port ends the serving thread; the server and its upload files go after the
        /// request being handled is done.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;
            _serialPort.Close();
            lock (_synch)
            {
                _httpServer.Dispose();
            }
        }
    }
}
