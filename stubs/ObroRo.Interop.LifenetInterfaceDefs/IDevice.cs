// Stands in for the interface IDevice of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IDevice
    {
        string Model { get; set; }
        string ModelType { get; set; }
        string SerialNumber { get; set; }
        string DeviceID { get; set; }
        string SoftwareRevision { get; set; }
        string HardwareRevision { get; set; }
        string DeviceDescription { get; set; }
        IDeviceConfiguration Configuration();
        ILNDeviceLogs DeviceLogs();
        string SiteDescription { get; set; }
    }
}
