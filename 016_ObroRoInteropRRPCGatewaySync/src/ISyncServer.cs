/*
 * Declares the dual COM interface for starting and stopping a server object and asking whether it
 * runs; calls reach the object through COM, using DispId values 1 to 3.
 */
namespace ObroRo.Interop.RRPCGatewaySync
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("BB7CFDCE-A670-4774-8C1C-152B5B204DF8")]
    [TypeLibType((TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual))]
    [ComImport]
    public interface ISyncServer
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Start();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Stop();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        bool IsRunning();
    }
}
