/*
 * Implements a COM-visible controller for one USB device, covering time, patient records,
 * calibration and configuration. The constructor opens the device at once: it takes the UsbDevice
 * from the supplied DeviceInfo, builds an Endpoint0Communications and a MultiPacketCommunication
 * on top of it, and subscribes to packet-sending notifications. Most public operations forward to
 * MultiPacketCommunication, and the IDeviceControl members log any failure before rethrowing it.
 * The patient-record list is fetched lazily and cached under a lock until a log descriptor reports
 * deletion. Calibration and Configuration both return this same object, and packet notifications
 * bubble up from the transport to the public PacketSending event, where handlers may set cancel.
 */
namespace Discovery.Communication
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using ObroRo.Device.Communication;
    using ObroRo.Device.Communication.Abstract;
    using Discovery.Communication.Collections;
    using Discovery.Communication.Entities;
    using Discovery.Communication.Exceptions;
    using Discovery.Communication.Properties;
    using Discovery.Communication.Requests;
    using Discovery.UsbCommunication;
    using Common.MemoryUtilities;
    using ObroRo.CSS.ToolBox;

    /// <summary>
    /// Defines a USB device that uses the specific Discovery protocol for communications.
    /// </summary>
    [ Guid( "8264FF54-2364-4D84-ACAF-A990E10A666C" ) ]
    [ ClassInterface( ClassInterfaceType.None ) ]
    [ ComVisible( true ) ]
    public class DiscoveryDevice : DeviceControlBase, ITrueCprDeviceControl, ICalibration, IConfiguration
    {
        #region Fields
        /// <summary>
        /// Set only by Dispose; CheckState reports it as ObjectDisposedException.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Taken from DeviceInfo in Open and nulled by Close; null is what CheckState reports as
        /// NoDeviceException, and it makes a repeated Close do nothing.
        /// </summary>
        private UsbDevice _usbDevice;
        /// <summary>
        /// Built in Open from this device and handed to MultiPacketCommunication's constructor, so
        /// it must exist first.
        /// </summary>
        private Endpoint0Communications _endpoint0Communications;
        /// <summary>
        /// Carries every request except Reset; its PacketSending event is hooked in Open and
        /// unhooked in Close.
        /// </summary>
        private MultiPacketCommunication _multiPacketCommunication;
        /// <summary>
        /// Source of the UsbDevice, and the local record of id, serial number, model and hardware
        /// version, updated after each device write that does not throw.
        /// </summary>
        private readonly DeviceInfo _deviceInfo;
        /// <summary>
        /// Cached patient-record list; null means not loaded. EnsurePatientRecordsLoaded fills it
        /// and ClearLogList resets it.
        /// </summary>
        private IRecordDescriptorList _recordDescriptorList;
        /// <summary>
        /// Guards loading and clearing of _recordDescriptorList.
        /// </summary>
        private readonly object _synch = new object();

        internal UsbDevice UsbDevice
        {
            get { return _usbDevice; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscoveryDevice"/> class.
        /// </summary>
        /// <param name="deviceInfo">The TrueCPR USB device.</param>
        /// <param name="devicePath">The path to the device into the system.</param>
        /// <param name="disconnectionNotifier">The device disconnection notifier.</param>
        internal DiscoveryDevice( DeviceInfo deviceInfo, string devicePath, IDeviceDisconnectionNotifier disconnectionNotifier )
            : base( devicePath, disconnectionNotifier )
        {
            _deviceInfo = deviceInfo;
            // Opening here means a new instance can send requests without a separate open call.
            Open();
        }
        #endregion

        #region Methods

        private void Open()
        {
            _usbDevice = _deviceInfo.UsbDevice;
            // Order matters: the multi-packet channel on the next line is built on this endpoint-0
            // channel.
            _endpoint0Communications = new Requests.Endpoint0Communications( this );
            _multiPacketCommunication = new Requests.MultiPacketCommunication( this, _endpoint0Communications );
            // Routes transport packet notifications to this device's PacketSending event.
            _multiPacketCommunication.PacketSending += MultiPacketCommunicationPacketSending;
            // Starts with no cached record list, so the first GetPatientRecords call queries the
            // device.
            ClearLogList();
        }
        private void Close()
        {
            // Guarded by _usbDevice, so only the first call releases anything.
            if( _usbDevice != null )
            {
                _usbDevice = null;
                _endpoint0Communications = null;
                // Unhooking before dropping the reference stops that transport object from calling
                // this instance's handler.
                _multiPacketCommunication.PacketSending -= MultiPacketCommunicationPacketSending;
                _multiPacketCommunication = null;
            }
        }
        #endregion

        #region IDeviceControl Members
        /// <summary>
        /// Closes the scp control finalizing all resources.
        /// </summary>
        public override void Dispose()
        {
            // Base disposal runs first, then the transport is released and the flag set, after
            // which CheckState throws ObjectDisposedException.
            base.Dispose();
            Close();
            _isDisposed = true;
        }

        /// <summary>
        /// Sets the device id.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        public void SetDeviceId( string deviceId )
        {
            try
            {
                // The device is written first, so DeviceInfo is updated only when the device
                // request returned without throwing.
                _multiPacketCommunication.SetDeviceId( deviceId );
                _deviceInfo.SetDeviceId( deviceId );
            }
            catch( Exception ex )
            {
                LogHelper.Logger.LogError( ex, LogCategory.Controller );
                // A bare throw rethrows the logged exception with its original stack trace; the
                // same log-and-rethrow pattern wraps the other IDeviceControl members.
                throw;
            }
        }

        /// <summary>
        /// Resets the device.
        /// </summary>
        public void Reset()
        {
            try
            {
                // Reset goes over endpoint 0 directly rather than through the multi-packet request
                // channel.
                _endpoint0Communications.ResetDevice();
            }
            catch (Exception ex)
            {
                LogHelper.Logger.LogError(ex, LogCategory.Controller);
                throw;
            }
        }

        /// <summary>
        /// Gets the device time.
        /// </summary>
        /// <returns>The device time in the form of a DateTime.</returns>
        public DateTime GetTime()
        {
            try
            {
                return _multiPacketCommunication.GetTime();
            }
            catch (Exception ex)
            {
                LogHelper.Logger.LogError(ex, LogCategory.Controller);
                throw;
            }
        }

        /// <summary>
        /// Sets the device time.
        /// </summary>
        /// <param name="dateTime">The date time to initialize the device with.</param>
        public void SetTime(DateTime dateTime)
        {
            try
            {
                _multiPacketCommunication.SetTime(dateTime);
            }
            catch (Exception ex)
            {
                LogHelper.Logger.LogError(ex, LogCategory.Controller);
                throw;
            }
        }

        /// <summary>
        /// Adjusts the device time by the given number of seconds.
        /// </summary>
        /// <param name="seconds">The number of seconds to adjust.</param>
        public void AdjustTime(int seconds)
        {
            try
            {
                _multiPacketCommunication.AdjustTime(seconds);
            }
            catch (Exception ex)
            {
                LogHelper.Logger.LogError(ex, LogCategory.Controller);
                throw;
            }
        }

        /// <summary>
        /// Adjusts the device time to the system time to the second.
        /// </summary>
        public override void AdjustTimeToSystemTime()
        {
            DateTime deviceTime = GetTime();
            // Rounds the signed difference to whole seconds: device 12:00:00 and local 12:00:03.6
            // give 3.6, so AdjustTime(4); a device ahead of the PC gives a negative delta.
            // Math.Round uses banker's rounding, so 2.5 s becomes 2.
            int deltaSeconds = (int)Math.Round((DateTime.Now - deviceTime).TotalSeconds);
            // A zero delta sends no request at all.
            if (deltaSeconds != 0)
            {
                AdjustTime(deltaSeconds);
            }
        }

        /// <summary>
        /// Double-checked locking: the unlocked check skips the lock once the list is cached, and
        /// the second check inside the lock stops two threads from both querying the device.
        /// </summary>
        private void EnsurePatientRecordsLoaded()
        {
            if (_recordDescriptorList != null)
            {
                return;
            }
            lock (_synch)
            {
                if (_recordDescriptorList == null)
                {
                    // Each descriptor in the new list is hooked to LogDescriptorDeleted, so
                    // deleting any of them clears this cache and the next call reloads.
                    _recordDescriptorList = _multiPacketCommunication.ListLogs(this, LogDescriptorDeleted);
                }
            }
        }
        /// <summary>
        /// Gets the list of <see cref="IRecordDescriptor"/> available in the device.
        /// </summary>
        /// <returns>The list of <see cref="IRecordDescriptor"/> available in the device.</returns>
        public override IRecordDescriptorList GetPatientRecords()
        {
            try
            {
                EnsurePatientRecordsLoaded();
                // Callers share this same list object until the cache is cleared.
                return _recordDescriptorList;
            }
            catch (Exception ex)
            {
                LogHelper.Logger.LogError(ex, LogCategory.Controller);
                throw;
            }
        }

        /// <summary>
        /// Attached to each log descriptor's Deleted event; any deletion drops the whole cached
        /// list rather than removing one entry.
        /// </summary>
        internal void LogDescriptorDeleted(object sender, EventArgs e)
        {
            ClearLogList();
        }

        private void ClearLogList()
        {
            lock (_synch)
            {
                _recordDescriptorList = null;
            }
        }

        /// <summary>
        /// Sets the session status and progress.
        /// </summary>
        /// <param name="status">The session status.</param>
        /// <param name="totalFiles">The total number of files in the download session.</param>
        /// <param name="downloadedFiles">The number of files in the session that have been downloaded.</param>
        public void SetSessionStatus( SessionStatus status, ushort totalFiles, ushort downloadedFiles )
        {
            try
            {
                _multiPacketCommunication.SetSessionStatus( status, totalFiles, downloadedFiles );
            }
            catch (Exception ex)
            {
                LogHelper.Logger.LogError(ex, LogCategory.Controller);
                throw;
            }
        }
        #endregion
        #region ITrueCprDeviceControl Implementation

        /// <summary>
        /// Gets the object for calibration control.
        /// </summary>
        public ICalibration Calibration
        {
            // This class implements both interfaces, so Calibration and Configuration return the
            // same instance.
            get { return this; }
        }

        /// <summary>
        /// Gets the object for configuration control.
        /// </summary>
        public IConfiguration Configuration
        {
            get { return this; }
        }
        #endregion
        #region ICalibration
        /// <summary>
        /// Event raised as a new calibration packet is sending.
        /// </summary>
        public event PacketSendingEventHandler PacketSending;

        public IList<CalibrationData> GetData( byte sampleCount )
        {
            return _multiPacketCommunication.GetCalibrationData( sampleCount );
        }

        public ICalibrationDataList GetCalibrationData(byte sampleCount)
        {
            // Goes through the interface member, then copies the samples into a COM-visible
            // CalibrationDataList sized to the returned count.
            IList<CalibrationData> calibrationDataList = ((ICalibration) this).GetData(sampleCount);
            CalibrationDataList dataList = new CalibrationDataList(calibrationDataList.Count);
            dataList.AddRange(calibrationDataList);
            return dataList;
        }

        public void SetCoilScalingCoefficients( CoilScalingCoefficients constants )
        {
            // The struct goes by ref as a local copy; MultiPacketCommunication picks coil or
            // force-sensor mode from its runtime type.
            _multiPacketCommunication.SetScalingCoefficients( ref constants );
        }

        public void SetForceSensorCoefficients( ForceSensorCoefficients constants )
        {
            _multiPacketCommunication.SetScalingCoefficients( ref constants );
        }

        public CoilScalingCoefficients GetCoilScalingCoefficients()
        {
            // The generic type argument selects which constant set is requested and how the reply
            // is mapped.
            return _multiPacketCommunication.GetScalingCoefficients<CoilScalingCoefficients>();
        }

        public ForceSensorCoefficients GetForceSensorCoefficients()
        {
            return _multiPacketCommunication.GetScalingCoefficients<ForceSensorCoefficients>();
        }

        /// <summary>
        /// Relays transport notifications to the public event; a cancel flag set by a subscriber
        /// flows back down by ref.
        /// </summary>
        private void MultiPacketCommunicationPacketSending(byte[] packet, ref bool cancel)
        {
            OnPacketSending( packet, ref cancel );
        }
        #endregion
        #region IConfiguration Members

        public void SetSerialNumber( string serialNumber )
        {
            // Device first, then the local DeviceInfo copy, as in SetDeviceId; unlike that method,
            // failures here are not logged.
            _multiPacketCommunication.SetSerialNumber( serialNumber );
            _deviceInfo.SetSerialNumber( serialNumber );
        }

        public void SetDeviceModel( string modelNumber )
        {
            _multiPacketCommunication.SetDeviceModel( modelNumber );
            _deviceInfo.SetDeviceModel( modelNumber );
        }

        public void SetHardwareVersion( string hardwareVersion )
        {
            _multiPacketCommunication.SetHardwareVersion( hardwareVersion );
            _deviceInfo.SetHardwareVersion( hardwareVersion );
        }

        public void WriteModule( ModuleType type, Stream stream )
        {
            // Sends the module image, then asks the device to apply it only for DSP and MCU
            // images; other module types are only written.
            _multiPacketCommunication.WriteModule( type, stream );
            switch( type )
            {
            case ModuleType.DspImage:
                _multiPacketCommunication.UpgradeDsp();
                break;
            case ModuleType.McuImage:
                _multiPacketCommunication.UpgradeMcu();
                break;
            }
        }

        public void UploadModule( ModuleType type, string fileName )
        {
            // Opens the file read-only; the using block closes it even if the transfer throws.
            using( FileStream stream = new FileStream( fileName, FileMode.Open, FileAccess.Read ) )
            {
                ((IConfiguration)this).WriteModule( type, stream );
            }
        }

        public void ReadModule( ModuleType type, Stream stream )
        {
            _multiPacketCommunication.ReadModule( type, stream );
        }

        public void DownloadModule( ModuleType type, string fileName )
        {
            // FileMode.Create overwrites any existing file at that path before the module is read
            // into it.
            using( FileStream stream = new FileStream( fileName, FileMode.Create, FileAccess.Write ) )
            {
                ((IConfiguration)this).ReadModule( type, stream );
            }
        }

        public uint[] ExecuteDiagCommand( uint[] request, int timeOut = 500 )
        {
            // The diagnostic request must be exactly eight 32-bit words; any other length throws
            // ArgumentException before anything is sent, and timeOut applies to this command's
            // reply only.
            if( request.Length != 8 )
            {
                throw new ArgumentException( NonlocalizableStrings.DiscoveryDevice_DiagCommand_ArgumentException, "request" );
            }
            return _multiPacketCommunication.ExecuteDiagCommand( request, timeOut );
        }

        public byte[] SendCommonRequest( byte[] request, int timeOut = 500 )
        {
            // Sends the caller's bytes through the single-argument SendOutPacket; the reply comes
            // back as header bytes followed by payload.
            return _multiPacketCommunication.SendCommonRequest( request, timeOut );
        }
        #endregion

        internal void CheckState()
        {
            // Disposal is checked first, so a disposed device reports ObjectDisposedException
            // rather than NoDeviceException.
            if( _isDisposed )
            {
                throw new ObjectDisposedException( NonlocalizableStrings.DiscoveryDevice_DisposedException );
            }
            if (_usbDevice == null)
            {
                throw new NoDeviceException();
            }
        }

        internal void OnPacketSending( byte[] packet, ref bool cancel )
        {
            // The local copy keeps the null check and the call on the same handler set even if a
            // subscriber detaches in between.
            PacketSendingEventHandler packetSendingHandler = PacketSending;
            if( packetSendingHandler != null )
            {
                packetSendingHandler( packet, ref cancel );
            }
        }
    }
}
