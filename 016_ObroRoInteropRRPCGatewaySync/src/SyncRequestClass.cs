/*
 * Gives managed code a creatable COM class whose GetData has no managed body, so each call goes to
 * the COM object registered under the class GUID.
 */
namespace ObroRo.Interop.RRPCGatewaySync
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// With ClassInterfaceType.None, COM clients see only the listed interfaces, not a generated
    /// class interface, so GetData is reached through ISyncRequest.
    /// </summary>
    [Guid("50DBE9ED-11AD-463A-AD46-9331F5993C72")]
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SyncRequestClass : ISyncRequest, SyncRequest
    {
        /// <param name="dataID">[In]</param>
        /// <param name="millisecondsTimeout">[In]</param>
        /// <param name="xmlResponse">[Out]</param>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern eSyncRequestStatus GetData([In][MarshalAs(UnmanagedType.BStr)] string dataID, [In] int millisecondsTimeout, [MarshalAs(UnmanagedType.BStr), Out] out string xmlResponse);
    }
}
