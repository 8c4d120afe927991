/*
 * Exposes a creatable COM server class whose Start, Stop and IsRunning go straight to the COM
 * object, and whose OnGetData event comes from the _ISyncServerEvents source interface named in
 * ComSourceInterfaces.
 */
namespace ObroRo.Interop.RRPCGatewaySync
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("09D73F31-6404-45B5-AA37-72DA3904E031")]
    [ComImport]
    [ComSourceInterfaces("ObroRo.Interop.RRPCGatewaySync._ISyncServerEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SyncServerClass : ISyncServer, SyncServer, _ISyncServerEvents_Event
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Start();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Stop();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern bool IsRunning();

        /// <summary>
        /// A handler attached here answers the server's data requests by filling in the XML
        /// response and the status through its out parameters.
        /// </summary>
        public virtual extern event _ISyncServerEvents_OnGetDataEventHandler OnGetData;
    }
}
