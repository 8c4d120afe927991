// ReSharper disable once CheckNamespace
namespace ObroRo.CodeStat.Reports.Headers.Abstract
{
    using Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Header for device data, giving device type, serial number, id, software version and
    /// configuration, each as a label and a value.
    /// </summary>
    internal interface IDeviceDataHeader : IHeader
    {
        string DeviceTypeLabel { get; }
        string DeviceType { get; }
        string DeviceSerialNumberLabel { get; }
        string DeviceSerialNumber { get; }
        string DeviceIdLabel { get; }
        string DeviceId { get; }
        string SoftwareVersionLabel { get; }
        string SoftwareVersion { get; }
        string DeviceConfigurationLabel { get; }
        string DeviceConfiguration { get; }
        /// <summary>
        /// ReportType is the type from Interop.LifenetInterfaceDefs, which is why that namespace is
        /// imported here.
        /// </summary>
        ReportType ReportType { get; }
    }
}
