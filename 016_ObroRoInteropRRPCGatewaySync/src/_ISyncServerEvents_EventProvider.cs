/*
 * Bridges managed subscriptions to the OnGetData event onto COM connection points for the
 * _ISyncServerEvents outgoing interface. Each added handler gets its own sink helper, which is
 * advised on the connection point and kept in a list with the cookie COM returned. The connection
 * point is looked up lazily on the first add and released when the last sink is removed or on
 * Dispose. The container is held only through a weak reference, and add, remove and Dispose all
 * lock the instance before touching the shared fields.
 */
namespace ObroRo.Interop.RRPCGatewaySync
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    internal sealed partial class _ISyncServerEvents_EventProvider : _ISyncServerEvents_Event, IDisposable
    {
        /// <summary>
        /// Weak, so the provider does not keep the COM container alive; Init reads Target without
        /// checking it, so the container must still be reachable when the first handler is added.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// One sink helper per added handler, in the order they were added; null before Init and
        /// again after the last helper is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not yet set up or already released; add checks it to decide whether Init must
        /// run first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            IConnectionPoint rConnectionPoint = null;
            // Same GUID as the one declared on _ISyncServerEvents, so the container returns the
            // connection point for that outgoing interface.
            Guid iid = new Guid(0x6ee2a133, 0xf6c9, 0x40d6, 0xb0, 0xd6, 0xdd, 0xbe, 0x5a, 0x82, 0x3f, 0xb0);
            ((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out rConnectionPoint);
            m_ConnectionPoint = (IConnectionPoint)rConnectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }

        public event _ISyncServerEvents_OnGetDataEventHandler OnGetData
        {
            add
            {
                _ISyncServerEvents_SinkHelper _ISyncServerEvents_SinkHelper;
                int dwCookie;

                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ISyncServerEvents_SinkHelper = new _ISyncServerEvents_SinkHelper();
                    dwCookie = 0;
                    // Advise hands the sink to the COM server and returns the cookie that Unadvise
                    // needs later; if Advise throws, the helper never reaches the list.
                    m_ConnectionPoint.Advise(_ISyncServerEvents_SinkHelper, out dwCookie);
                    _ISyncServerEvents_SinkHelper.m_dwCookie = dwCookie;
                    _ISyncServerEvents_SinkHelper.m_OnGetDataDelegate = value;
                    m_aEventSinkHelpers.Add(_ISyncServerEvents_SinkHelper);
                }
            }
            remove
            {
                _ISyncServerEvents_SinkHelper _ISyncServerEvents_SinkHelper;
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int i = 0;
                        if (0 < count)
                        {
                            do
                            {
                                _ISyncServerEvents_SinkHelper = (_ISyncServerEvents_SinkHelper)m_aEventSinkHelpers[i];
                                // Matching uses Equals and stops at the first hit, so a handler
                                // added twice has two helpers and needs two removes to detach
                                // fully.
                                if (_ISyncServerEvents_SinkHelper.m_OnGetDataDelegate != null && _ISyncServerEvents_SinkHelper.m_OnGetDataDelegate.Equals(value))
                                {
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(_ISyncServerEvents_SinkHelper.m_dwCookie);
                                    // count was read before RemoveAt, so count <= 1 means the list
                                    // is now empty; the connection point is then released and both
                                    // fields reset, so the next add runs Init again.
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                ++i;
                            }
                            while (i < count);
                        }
                    }
                }
            }
        }

        public _ISyncServerEvents_EventProvider(Object container)
        {
            // Casting a COM object queries for IConnectionPointContainer here, so a container
            // without it throws InvalidCastException at construction rather than at the first add.
            m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)container, false);
        }

        private void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    // Detaches each still-advised sink with the cookie stored when it was added,
                    // before the connection point itself is released.
                    foreach (_ISyncServerEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                    {
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
        }

        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
