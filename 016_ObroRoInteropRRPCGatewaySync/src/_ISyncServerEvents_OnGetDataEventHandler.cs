namespace ObroRo.Interop.RRPCGatewaySync
{
    using System.Runtime.InteropServices;

    /// <summary>Represents the method that will handle the <see cref="E:ObroRo.Interop.RRPCGatewaySync._ISyncServerEvents_Event.OnGetData" /> event of the <see cref="T:ObroRo.Interop.RRPCGatewaySync.SyncServer" />.</summary>
    [ComVisible(false)]
    public delegate void _ISyncServerEvents_OnGetDataEventHandler([MarshalAs(UnmanagedType.BStr), In] string dataID, [In] int millisecondsTimeout, [MarshalAs(UnmanagedType.BStr), Out] out string xmlResponse, out eSyncRequestStatus requestStatus);
}
