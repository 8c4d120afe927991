/*
 * Connects managed handlers to the trend viewer's COM connection point. Each added handler gets
 * its own _DTrendViewerCrtl_SinkHelper, which is advised on the connection point and kept in a
 * list along with its cookie. Removing a handler finds the first helper holding an equal delegate,
 * unadvises it and drops it. The connection point is looked up lazily on the first add and
 * released when the last helper goes, so a later add looks it up again. Add, remove and cleanup
 * all lock on this instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ObroRo.Interop.LifeNetTrendView
{
	internal sealed partial class _DTrendViewerCrtl_EventProvider : _DTrendViewerCrtl_Event, IDisposable
	{
		/// <summary>
		/// Held weakly so the provider does not keep the COM container alive; Init reads Target
		/// when it looks up the connection point.
		/// </summary>
		private WeakReference m_wkConnectionPointContainer;

		/// <summary>
		/// Non-null exactly while m_ConnectionPoint is non-null. Init sets both fields and the last
		/// removal clears both, and cleanup relies on this when it walks the list.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Asks the container for the connection point whose interface id is built from the bytes
		/// below, and starts an empty helper list.
		/// </summary>
		private void Init()
		{
			IConnectionPoint ppCP = null;
			Guid iid = new Guid(new byte[]
			{
				87,
				178,
				254,
				92,
				9,
				163,
				100,
				68,
				171,
				67,
				211,
				147,
				231,
				99,
				176,
				26
			});
			((IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out ppCP);
			m_ConnectionPoint = ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Each add advises a new helper even if the same delegate was added before. Adding one
		/// handler twice therefore produces two sinks and two calls per event, and each remove
		/// detaches only one of them.
		/// </summary>
		public event _DTrendViewerCrtl_CalibrationRequestEventHandler CalibrationRequest
		{
			add
			{
				lock (this)
				{
					if (this.m_ConnectionPoint == null)
					{
						Init();
					}
					_DTrendViewerCrtl_SinkHelper sinkHelper = new _DTrendViewerCrtl_SinkHelper();
					int cookie = 0;
					// The helper is advised before its delegate is stored. If the control raises
					// an event in between, the helper's null check ignores it, and the lock keeps
					// any remove from seeing the half-filled helper.
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_CalibrationRequestDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						int index = 0;
						if (0 < count)
						{
							do
							{
								_DTrendViewerCrtl_SinkHelper sinkHelper = (_DTrendViewerCrtl_SinkHelper)this.m_aEventSinkHelpers[index];
								// Helpers created for other events leave this delegate null, so
								// only helpers from CalibrationRequest adds can match. A handler
								// that was never added matches nothing, and the remove does
								// nothing.
								if (sinkHelper.m_CalibrationRequestDelegate != null && sinkHelper.m_CalibrationRequestDelegate.Equals(value))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									// count covers helpers of all four events and was read before
									// RemoveAt, so a value of 1 means the list is now empty. With
									// two helpers, removing one keeps the connection point;
									// removing the other releases it and nulls both fields, so the
									// next add calls Init again.
									if (count <= 1)
									{
										Marshal.ReleaseComObject(this.m_ConnectionPoint);
										this.m_ConnectionPoint = null;
										this.m_aEventSinkHelpers = null;
									}
									break;
								}
								index++;
							}
							while (index < count);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same scheme as CalibrationRequest, matching helpers on m_RButtonUpDelegate.
		/// </summary>
		public event _DTrendViewerCrtl_RButtonUpEventHandler RButtonUp
		{
			add
			{
				lock (this)
				{
					if (this.m_ConnectionPoint == null)
					{
						Init();
					}
					_DTrendViewerCrtl_SinkHelper sinkHelper = new _DTrendViewerCrtl_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_RButtonUpDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						int index = 0;
						if (0 < count)
						{
							do
							{
								_DTrendViewerCrtl_SinkHelper sinkHelper = (_DTrendViewerCrtl_SinkHelper)this.m_aEventSinkHelpers[index];
								if (sinkHelper.m_RButtonUpDelegate != null && sinkHelper.m_RButtonUpDelegate.Equals(value))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count <= 1)
									{
										Marshal.ReleaseComObject(this.m_ConnectionPoint);
										this.m_ConnectionPoint = null;
										this.m_aEventSinkHelpers = null;
									}
									break;
								}
								index++;
							}
							while (index < count);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same scheme as CalibrationRequest, matching helpers on m_LButtonUpDelegate.
		/// </summary>
		public event _DTrendViewerCrtl_LButtonUpEventHandler LButtonUp
		{
			add
			{
				lock (this)
				{
					if (this.m_ConnectionPoint == null)
					{
						Init();
					}
					_DTrendViewerCrtl_SinkHelper sinkHelper = new _DTrendViewerCrtl_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_LButtonUpDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						int index = 0;
						if (0 < count)
						{
							do
							{
								_DTrendViewerCrtl_SinkHelper sinkHelper = (_DTrendViewerCrtl_SinkHelper)this.m_aEventSinkHelpers[index];
								if (sinkHelper.m_LButtonUpDelegate != null && sinkHelper.m_LButtonUpDelegate.Equals(value))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count <= 1)
									{
										Marshal.ReleaseComObject(this.m_ConnectionPoint);
										this.m_ConnectionPoint = null;
										this.m_aEventSinkHelpers = null;
									}
									break;
								}
								index++;
							}
							while (index < count);
						}
					}
				}
			}
		}

		/// <summary>
		/// Same scheme as CalibrationRequest, matching helpers on m_KeyDownDelegate.
		/// </summary>
		public event _DTrendViewerCrtl_KeyDownEventHandler KeyDown
		{
			add
			{
				lock (this)
				{
					if (this.m_ConnectionPoint == null)
					{
						Init();
					}
					_DTrendViewerCrtl_SinkHelper sinkHelper = new _DTrendViewerCrtl_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_KeyDownDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
			}
			remove
			{
				lock (this)
				{
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						int index = 0;
						if (0 < count)
						{
							do
							{
								_DTrendViewerCrtl_SinkHelper sinkHelper = (_DTrendViewerCrtl_SinkHelper)this.m_aEventSinkHelpers[index];
								if (sinkHelper.m_KeyDownDelegate != null && sinkHelper.m_KeyDownDelegate.Equals(value))
								{
									this.m_aEventSinkHelpers.RemoveAt(index);
									this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
									if (count <= 1)
									{
										Marshal.ReleaseComObject(this.m_ConnectionPoint);
										this.m_ConnectionPoint = null;
										this.m_aEventSinkHelpers = null;
									}
									break;
								}
								index++;
							}
							while (index < count);
						}
					}
				}
			}
		}

		/// <summary>
		/// The cast runs at once, so a container that does not implement IConnectionPointContainer
		/// fails here rather than on the first add.
		/// </summary>
		public _DTrendViewerCrtl_EventProvider(object container)
		{
			m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)container);
		}

		/// <summary>
		/// Unadvises every remaining helper and releases the connection point under the same lock
		/// as add and remove. With no subscriptions left, the connection point is null and nothing
		/// is done.
		/// </summary>
		private void Finalize()
		{
			lock (this)
			{
				if (m_ConnectionPoint != null)
				{
					foreach (_DTrendViewerCrtl_SinkHelper sinkHelper in m_aEventSinkHelpers)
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
