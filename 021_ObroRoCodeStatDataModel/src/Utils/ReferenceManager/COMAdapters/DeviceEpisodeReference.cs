/*
 * Exposes a reference-manager reference to a device episode to COM clients. Close only calls
 * Dispose, so closing through IDeviceEpisodeReference behaves the same as disposing the base
 * Reference.
 */
using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters
{
    [ProgId("RS10v1CsDataModel.DeviceEpisodeReference")]
    [Guid("2FB6839C-9710-41A9-B2C0-806A3EA57092")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof (IDeviceEpisodeReference))]
    [ComVisible(true)]
    public class DeviceEpisodeReference : ReferenceManager<IDeviceEpisode>.Reference, IDeviceEpisodeReference
    {
        public DeviceEpisodeReference(ReferenceManager<IDeviceEpisode> manager)
            : base(manager)
        {
        }

        public void Close()
        {
            Dispose();
        }
    }
}
