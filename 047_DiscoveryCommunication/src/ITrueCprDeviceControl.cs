using System;
using System.Runtime.InteropServices;

namespace Discovery.Communication
{
    /// <summary>
    /// Represents the functions for remote control of TrueCPR device.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("866EEF0A-BE12-4811-910B-6474B6260462")]
    [ComVisible(true)]
    public interface ITrueCprDeviceControl
    {
        /// <summary>
        /// Writes the Discovery device deviceId to the Discovery device.
        /// </summary>
        /// <param name="deviceId">The device deviceId.</param>
        void SetDeviceId(string deviceId);

        /// <summary>
        /// Resets the Discovery device.
        /// </summary>
        void Reset();

        /// <summary>
        /// Gets the Discovery device time.
        /// </summary>
        /// <returns>The current device time.</returns>
        DateTime GetTime();

        /// <summary>
        /// Sets the Discovery device time.
        /// </summary>
        /// <param name="dateTime">The time to write.</param>
        void SetTime(DateTime dateTime);

        /// <summary>
        /// Takes a relative offset in seconds, unlike SetTime, which writes an absolute time.
        /// </summary>
        void AdjustTime(int seconds);

        /// <summary>
        /// Sets the session status on the device.
        /// </summary>
        void SetSessionStatus(SessionStatus status, ushort totalFiles, ushort downloadedFiles);

        /// <summary>
        /// Calibration commands grouped behind ICalibration; DeviceMode has a matching Calibration
        /// value.
        /// </summary>
        ICalibration Calibration { get; }

        IConfiguration Configuration { get; }

        /// <summary>
        /// COM clients receive this through ITrueCprDeviceControlEvents. COM event sinks are
        /// matched by name and signature, so PacketSending must match there, DispId 1 included. A
        /// handler sets cancel to true to stop the packet.
        /// </summary>
        event PacketSendingEventHandler PacketSending;
    }

    /// <summary>
    /// This event is used to distribute sent commands.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("659519C7-0057-4019-9A76-9B74C41FD477")]
    [ComVisible(true)]
    public interface ITrueCprDeviceControlEvents
    {
        /// <param name="packet">An byte array containing the packet.</param>
        /// <param name="cancel">True to cancel.</param>
        [DispId(1)]
        void PacketSending(byte[] packet, ref bool cancel);
    }
}
