/*
 * Ushort device modes numbered from 1, so zero matches no mode.
 */
namespace Discovery.Communication.Requests
{
    internal enum DeviceMode : ushort {DataExchange = 1, Calibration = 2, Configuration = 3}
}
