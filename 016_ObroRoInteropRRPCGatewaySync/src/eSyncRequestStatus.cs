/*
 * Result codes for data requests: zero means success, one means failure.
 */
namespace ObroRo.Interop.RRPCGatewaySync
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("23F75B3B-B4F7-4634-A92C-F1E2F9CF1D14")]
    public enum eSyncRequestStatus
    {
        RS_SUCCESS = 0,
        RS_FAILED = 1
    }
}
