/*
 * Declares a dual COM interface through which a caller asks for data by an identifier string and a
 * timeout in milliseconds, getting back an XML string as a BSTR out parameter and an
 * eSyncRequestStatus result.
 */
namespace ObroRo.Interop.RRPCGatewaySync
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeLibType((TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual))]
    [Guid("D736A907-DE30-4EA1-BDAA-2D4893984C2A")]
    [ComImport]
    public interface ISyncRequest
    {
        /// <param name="dataID">[In]</param>
        /// <param name="millisecondsTimeout">[In]</param>
        /// <param name="xmlResponse">[Out]</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        eSyncRequestStatus GetData([In][MarshalAs(UnmanagedType.BStr)] string dataID, [In] int millisecondsTimeout, [MarshalAs(UnmanagedType.BStr), Out] out string xmlResponse);
    }
}
