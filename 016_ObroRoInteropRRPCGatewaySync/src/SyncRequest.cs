namespace ObroRo.Interop.RRPCGatewaySync
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface: carries the default interface's Guid, and `new SyncRequest()` creates
    /// SyncRequestClass.
    /// </summary>
    [Guid("D736A907-DE30-4EA1-BDAA-2D4893984C2A")]
    [CoClass(typeof(SyncRequestClass))]
    [ComImport]
    public interface SyncRequest : ISyncRequest
    {
    }
}
