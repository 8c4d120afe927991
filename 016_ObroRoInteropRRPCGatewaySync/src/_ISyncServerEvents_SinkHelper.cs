/*
 * Acts as the COM-facing sink: the server calls its OnGetData, and it passes the call on to the
 * single managed delegate it holds. The cookie records the Advise registration, so the event
 * provider can later detach this exact sink.
 */
namespace ObroRo.Interop.RRPCGatewaySync
{
    [global::System.Runtime.InteropServices.ClassInterface(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.TypeLibType(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ISyncServerEvents_SinkHelper : _ISyncServerEvents
    {
        public _ISyncServerEvents_OnGetDataEventHandler m_OnGetDataDelegate;
        public int m_dwCookie;

        public void OnGetData(string dataID, int millisecondsTimeout, out string xmlResponse, out global::ObroRo.Interop.RRPCGatewaySync.eSyncRequestStatus requestStatus)
        {
            // When a delegate is set, it alone supplies both out values.
            if (this.m_OnGetDataDelegate != null)
            {
                this.m_OnGetDataDelegate(dataID, millisecondsTimeout, out xmlResponse, out requestStatus);
                return;
            }
            // With no delegate, the out values must still be assigned, so the server gets a null
            // response and the default status, which is RS_SUCCESS because that member is 0.
            xmlResponse = null;
            requestStatus = default(global::ObroRo.Interop.RRPCGatewaySync.eSyncRequestStatus);
        }

        internal _ISyncServerEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnGetDataDelegate = null;
        }
    }
}
