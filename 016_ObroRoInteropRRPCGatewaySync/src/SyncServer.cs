namespace ObroRo.Interop.RRPCGatewaySync
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface: carries the default interface's Guid, and `new SyncServer()` creates
    /// SyncServerClass.
    /// </summary>
    [Guid("BB7CFDCE-A670-4774-8C1C-152B5B204DF8")]
    [CoClass(typeof(SyncServerClass))]
    [ComImport]
    public interface SyncServer : ISyncServer, _ISyncServerEvents_Event
    {
    }
}
