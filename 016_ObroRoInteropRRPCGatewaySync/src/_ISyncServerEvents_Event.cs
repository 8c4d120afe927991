namespace ObroRo.Interop.RRPCGatewaySync
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed event view of the source interface; the runtime routes its events through
    /// _ISyncServerEvents_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(_ISyncServerEvents), typeof(_ISyncServerEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _ISyncServerEvents_Event
    {
        event _ISyncServerEvents_OnGetDataEventHandler OnGetData;
    }
}
