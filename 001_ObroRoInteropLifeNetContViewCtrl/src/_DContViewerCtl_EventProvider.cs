/*
 * Lets .NET code subscribe to COM events raised by the viewer control through the COM
 * connection-point protocol. Each event add accessor lazily finds the control's connection point,
 * creates a fresh sink helper, calls Advise on it and stores the returned cookie with the handler
 * in a shared list. Each remove accessor finds the first helper holding an equal delegate,
 * unadvises it, and releases the connection point once the last helper is gone. All eleven events
 * share one connection point, one helper list and one lock on the provider instance. Dispose
 * unadvises every remaining helper and releases the connection point.
 */
using System;
using System.Collections;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;

namespace ObroRo.Interop.LifeNetContViewCtrl
{
	internal sealed partial class _DContViewerCtl_EventProvider : _DContViewerCtl_Event, IDisposable
	{
		/// <summary>
		/// Held weakly so the provider does not keep the control's COM object alive; Init reads
		/// Target each time it runs.
		/// </summary>
		private WeakReference m_wkConnectionPointContainer;

		/// <summary>
		/// One sink helper per subscribed handler, whatever the event; it is null before the first
		/// add and again after the last remove, and is always set or cleared together with
		/// m_ConnectionPoint.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Null means "not yet connected"; the add accessors test this to decide whether Init must
		/// run first.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Runs only under the provider's lock, from an add accessor, when no connection point is
		/// held; it also replaces the helper list with an empty one.
		/// </summary>
		private void Init()
		{
			IConnectionPoint connectionPoint;
			connectionPoint = null;
			Guid eventsIid;
			// The interface ID of the event interface is built from raw bytes and passed to
			// FindConnectionPoint on the container. If the weak reference's target has been
			// collected, Target is null and the call throws a NullReferenceException, so neither
			// field is set.
			eventsIid = new Guid(new byte[16]
      {
        170,
        63,
        161,
        89,
        120,
        242,
        86,
        67,
        135,
        197,
        36,
        162,
        164,
        13,
        136,
        237
      });
			((IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref eventsIid, out connectionPoint);
			// Stored only after FindConnectionPoint has returned, so a failed lookup leaves
			// m_ConnectionPoint null and the next add retries Init.
			this.m_ConnectionPoint = (IConnectionPoint)connectionPoint;
			// Created after the connection point so that both fields become non-null at the same
			// time.
			this.m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Each handler added gets its own sink helper and its own Advise cookie, so adding the
		/// same delegate twice gives two COM subscriptions and two calls for each event.
		/// </summary>
		public event _DContViewerCtl_NewPositionEventHandler NewPosition
		{
			// The add accessors of all eleven events follow this same sequence and differ only in
			// which delegate field of the helper they set.
			add
			{
				// lockTaken lets the finally block release the monitor only if Enter actually
				// acquired it, even if Enter is interrupted.
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					// Reconnects lazily, both on first use and after a remove has dropped the last
					// helper and nulled the connection point.
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					// A brand-new helper carries exactly one non-null delegate, so each helper
					// forwards exactly one event.
					_DContViewerCtl_SinkHelper sinkHelper = new _DContViewerCtl_SinkHelper();
					int cookie = 0;
					// If Advise throws, the helper is never added to the list, so no cookie is
					// left behind that would need unadvising.
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					// The cookie is what Unadvise needs later; remove and Finalize read it back
					// from this field.
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_NewPositionDelegate = value;
					// The helper is added only after Advise has succeeded, so every helper in the
					// list has a valid cookie.
					this.m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
			// The remove accessors of all eleven events share this logic and match only their own
			// delegate field.
			remove
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					// A null list means nothing is subscribed, so removing a handler that was
					// never added, or removing after the last one, does nothing.
					if (this.m_aEventSinkHelpers != null)
					{
						// count is taken before any removal; the loop breaks right after RemoveAt,
						// so the shifted indices are never read.
						int count = this.m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_DContViewerCtl_SinkHelper sinkHelper = (_DContViewerCtl_SinkHelper)this.m_aEventSinkHelpers[i];
							// Delegate Equals compares target and method, so a new delegate built
							// from the same method and object still matches. Helpers for other
							// events have a null field here and are skipped.
							if (sinkHelper.m_NewPositionDelegate != null && sinkHelper.m_NewPositionDelegate.Equals(value))
							{
								// Only the first matching helper is removed; a handler added twice
								// needs two removes.
								this.m_aEventSinkHelpers.RemoveAt(i);
								// Unadvising tells the control to stop calling this helper.
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								// count still holds the size before removal; for example, with one
								// helper, count is 1, the list is now empty, and the connection
								// point is released and both fields cleared. With three helpers,
								// count is 3 and the connection stays open for the other two.
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								// Stops after one match so that one remove undoes exactly one add.
								break;
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Same add/remove pattern as NewPosition; the helper forwards the parameterless
		/// CalibrationRequest callback.
		/// </summary>
		public event _DContViewerCtl_CalibrationRequestEventHandler CalibrationRequest
		{
			add
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_DContViewerCtl_SinkHelper sinkHelper = new _DContViewerCtl_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_CalibrationRequestDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
			remove
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_DContViewerCtl_SinkHelper sinkHelper = (_DContViewerCtl_SinkHelper)this.m_aEventSinkHelpers[i];
							if (sinkHelper.m_CalibrationRequestDelegate != null && sinkHelper.m_CalibrationRequestDelegate.Equals(value))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern; the add accessor stores the handler in m_RButtonUpDelegate, and the remove
		/// accessor matches on that field.
		/// </summary>
		public event _DContViewerCtl_RButtonUpEventHandler RButtonUp
		{
			add
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_DContViewerCtl_SinkHelper sinkHelper = new _DContViewerCtl_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_RButtonUpDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
			remove
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_DContViewerCtl_SinkHelper sinkHelper = (_DContViewerCtl_SinkHelper)this.m_aEventSinkHelpers[i];
							if (sinkHelper.m_RButtonUpDelegate != null && sinkHelper.m_RButtonUpDelegate.Equals(value))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern; handlers receive no arguments and can read the new animation state from
		/// the control.
		/// </summary>
		public event _DContViewerCtl_AnimationStateChangedEventHandler AnimationStateChanged
		{
			add
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_DContViewerCtl_SinkHelper sinkHelper = new _DContViewerCtl_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_AnimationStateChangedDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
			remove
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_DContViewerCtl_SinkHelper sinkHelper = (_DContViewerCtl_SinkHelper)this.m_aEventSinkHelpers[i];
							if (sinkHelper.m_AnimationStateChangedDelegate != null && sinkHelper.m_AnimationStateChangedDelegate.Equals(value))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern; the helper forwards the x and y integers that the control passes with the
		/// click.
		/// </summary>
		public event _DContViewerCtl_OnLButtonClickEventHandler OnLButtonClick
		{
			add
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_DContViewerCtl_SinkHelper sinkHelper = new _DContViewerCtl_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_OnLButtonClickDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
			remove
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_DContViewerCtl_SinkHelper sinkHelper = (_DContViewerCtl_SinkHelper)this.m_aEventSinkHelpers[i];
							if (sinkHelper.m_OnLButtonClickDelegate != null && sinkHelper.m_OnLButtonClickDelegate.Equals(value))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern as OnLButtonClick, passing the x and y values through for the right button.
		/// </summary>
		public event _DContViewerCtl_OnRButtonClickEventHandler OnRButtonClick
		{
			add
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_DContViewerCtl_SinkHelper sinkHelper = new _DContViewerCtl_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_OnRButtonClickDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
			remove
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_DContViewerCtl_SinkHelper sinkHelper = (_DContViewerCtl_SinkHelper)this.m_aEventSinkHelpers[i];
							if (sinkHelper.m_OnRButtonClickDelegate != null && sinkHelper.m_OnRButtonClickDelegate.Equals(value))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern; the handler is stored in m_CursorUpdatingRequestedDelegate and removed by
		/// matching that field only.
		/// </summary>
		public event _DContViewerCtl_CursorUpdatingRequestedEventHandler CursorUpdatingRequested
		{
			add
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_DContViewerCtl_SinkHelper sinkHelper = new _DContViewerCtl_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_CursorUpdatingRequestedDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
			remove
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_DContViewerCtl_SinkHelper sinkHelper = (_DContViewerCtl_SinkHelper)this.m_aEventSinkHelpers[i];
							if (sinkHelper.m_CursorUpdatingRequestedDelegate != null && sinkHelper.m_CursorUpdatingRequestedDelegate.Equals(value))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern; a parameterless callback kept in m_PausePositionChangedDelegate.
		/// </summary>
		public event _DContViewerCtl_PausePositionChangedEventHandler PausePositionChanged
		{
			add
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_DContViewerCtl_SinkHelper sinkHelper = new _DContViewerCtl_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_PausePositionChangedDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
			remove
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_DContViewerCtl_SinkHelper sinkHelper = (_DContViewerCtl_SinkHelper)this.m_aEventSinkHelpers[i];
							if (sinkHelper.m_PausePositionChangedDelegate != null && sinkHelper.m_PausePositionChangedDelegate.Equals(value))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern; a parameterless callback kept in m_ViewportChangedDelegate.
		/// </summary>
		public event _DContViewerCtl_ViewportChangedEventHandler ViewportChanged
		{
			add
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_DContViewerCtl_SinkHelper sinkHelper = new _DContViewerCtl_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_ViewportChangedDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
			remove
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_DContViewerCtl_SinkHelper sinkHelper = (_DContViewerCtl_SinkHelper)this.m_aEventSinkHelpers[i];
							if (sinkHelper.m_ViewportChangedDelegate != null && sinkHelper.m_ViewportChangedDelegate.Equals(value))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern; unlike OnLButtonClick, the control passes no coordinates with this
		/// callback.
		/// </summary>
		public event _DContViewerCtl_OnLButtonDownEventHandler OnLButtonDown
		{
			add
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_DContViewerCtl_SinkHelper sinkHelper = new _DContViewerCtl_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_OnLButtonDownDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
			remove
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_DContViewerCtl_SinkHelper sinkHelper = (_DContViewerCtl_SinkHelper)this.m_aEventSinkHelpers[i];
							if (sinkHelper.m_OnLButtonDownDelegate != null && sinkHelper.m_OnLButtonDownDelegate.Equals(value))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Same pattern; a parameterless callback, and the last of the eleven events sharing the
		/// one connection point.
		/// </summary>
		public event _DContViewerCtl_OnLButtonUpEventHandler OnLButtonUp
		{
			add
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_ConnectionPoint == null)
					{
						this.Init();
					}
					_DContViewerCtl_SinkHelper sinkHelper = new _DContViewerCtl_SinkHelper();
					int cookie = 0;
					this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
					sinkHelper.m_dwCookie = cookie;
					sinkHelper.m_OnLButtonUpDelegate = value;
					this.m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
			remove
			{
				bool lockTaken = false;
				try
				{
          Monitor.Enter(this, ref lockTaken);
					if (this.m_aEventSinkHelpers != null)
					{
						int count = this.m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_DContViewerCtl_SinkHelper sinkHelper = (_DContViewerCtl_SinkHelper)this.m_aEventSinkHelpers[i];
							if (sinkHelper.m_OnLButtonUpDelegate != null && sinkHelper.m_OnLButtonUpDelegate.Equals(value))
							{
								this.m_aEventSinkHelpers.RemoveAt(i);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					if (lockTaken)
					{
            Monitor.Exit(this);
					}
				}
			}
		}

		/// <summary>
		/// Construction does no COM work; the connection point is looked up only when the first
		/// handler is added.
		/// </summary>
		public _DContViewerCtl_EventProvider([In] object connectionPointContainer)
		{
			// The cast makes construction fail at once with InvalidCastException if the object
			// does not implement IConnectionPointContainer.
			this.m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)connectionPointContainer, false);
		}

		/// <summary>
		/// Cleanup called by Dispose, done under the same lock as the accessors so it cannot
		/// interleave with an add or remove.
		/// </summary>
		private void Finalize()
		{
			lock (this)
			{
				// When nothing is subscribed, the connection point is null and there is nothing to
				// unadvise or release.
				if (this.m_ConnectionPoint != null)
				{
					// Unadvises every helper still in the list, using the cookie saved at add
					// time.
					foreach (_DContViewerCtl_SinkHelper sinkHelper in this.m_aEventSinkHelpers)
					{
						this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					// The fields are not cleared, so the provider should not be used for new
					// subscriptions after Dispose.
					Marshal.ReleaseComObject(this.m_ConnectionPoint);
				}
			}
		}

		public void Dispose()
		{
			// Cleanup runs synchronously on the calling thread.
			this.Finalize();
			// Cleanup has already run, so the garbage collector is told not to queue this object
			// for finalization.
			GC.SuppressFinalize(this);
		}
	}
}
