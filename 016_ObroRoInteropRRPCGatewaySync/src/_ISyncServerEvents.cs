/*
 * Declares the dispatch-only outgoing interface the server calls when it needs data: it passes a
 * data identifier and a timeout, and the sink fills in an XML response and a status.
 */
namespace ObroRo.Interop.RRPCGatewaySync
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Only IDispatch is supported, so the server calls OnGetData by DispId 1 rather than through a
    /// vtable slot.
    /// </summary>
    [Guid("6EE2A133-F6C9-40D6-B0D6-DDBE5A823FB0")]
    [TypeLibType((TypeLibTypeFlags.FDispatchable))]
    [InterfaceType((ComInterfaceType.InterfaceIsIDispatch))]
    [ComImport]
    public interface _ISyncServerEvents
    {
        /// <param name="dataID">[In]</param>
        /// <param name="millisecondsTimeout">[In]</param>
        /// <param name="xmlResponse">[Out]</param>
        /// <param name="requestStatus">[Out]</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [TypeLibFunc(TypeLibFuncFlags.FSource)]
        void OnGetData([MarshalAs(UnmanagedType.BStr), In] string dataID, [In] int millisecondsTimeout, [MarshalAs(UnmanagedType.BStr), Out] out string xmlResponse, out eSyncRequestStatus requestStatus);
    }
}
