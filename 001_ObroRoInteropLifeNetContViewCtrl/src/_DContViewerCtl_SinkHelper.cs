/*
 * Receives COM event calls from the viewer control and forwards each one to a .NET delegate. The
 * event provider creates one instance per subscribed handler, sets exactly one delegate field and
 * records the Advise cookie in m_dwCookie. When the control raises an event, every advised helper
 * receives the call, but only the helper whose field for that event is set invokes anything. The
 * rest return without action.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;

namespace ObroRo.Interop.LifeNetContViewCtrl
{
  /// <summary>
  /// With no class interface generated, COM sees only the interfaces the class implements; FHidden
  /// keeps the class hidden in type-library browsers.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _DContViewerCtl_SinkHelper : _DContViewerCtl
	{
		/// <summary>
		/// Only one of these delegate fields is non-null in any helper the provider creates; the
		/// provider's remove accessors search the helpers by these fields.
		/// </summary>
		public _DContViewerCtl_NewPositionEventHandler m_NewPositionDelegate;

		public _DContViewerCtl_CalibrationRequestEventHandler m_CalibrationRequestDelegate;

		public _DContViewerCtl_RButtonUpEventHandler m_RButtonUpDelegate;

		public _DContViewerCtl_AnimationStateChangedEventHandler m_AnimationStateChangedDelegate;

		public _DContViewerCtl_OnLButtonClickEventHandler m_OnLButtonClickDelegate;

		public _DContViewerCtl_OnRButtonClickEventHandler m_OnRButtonClickDelegate;

		public _DContViewerCtl_CursorUpdatingRequestedEventHandler m_CursorUpdatingRequestedDelegate;

		public _DContViewerCtl_PausePositionChangedEventHandler m_PausePositionChangedDelegate;

		public _DContViewerCtl_ViewportChangedEventHandler m_ViewportChangedDelegate;

		public _DContViewerCtl_OnLButtonDownEventHandler m_OnLButtonDownDelegate;

		public _DContViewerCtl_OnLButtonUpEventHandler m_OnLButtonUpDelegate;

		/// <summary>
		/// The connection-point cookie returned by Advise; the provider passes it to Unadvise when
		/// the handler is removed or the provider is disposed.
		/// </summary>
		public int m_dwCookie;

  /// <summary>
  /// position is passed by reference, so a handler can change the DateTime that goes back to the
  /// control.
  /// </summary>
  public void NewPosition([In] ref DateTime position)
  {
    if (this.m_NewPositionDelegate != null)
    {
      this.m_NewPositionDelegate.Invoke(ref position);
      return;
    }
  }

  public void CalibrationRequest()
  {
    if (this.m_CalibrationRequestDelegate != null)
    {
      this.m_CalibrationRequestDelegate.Invoke();
      return;
    }
  }

  public void RButtonUp()
  {
    if (this.m_RButtonUpDelegate != null)
    {
      this.m_RButtonUpDelegate.Invoke();
      return;
    }
  }

  public void AnimationStateChanged()
  {
    if (this.m_AnimationStateChangedDelegate != null)
    {
      this.m_AnimationStateChangedDelegate.Invoke();
      return;
    }
  }

  /// <summary>
  /// The x and y values are forwarded unchanged; no range check is made here.
  /// </summary>
  public void OnLButtonClick([In] int x, [In] int y)
  {
    if (this.m_OnLButtonClickDelegate != null)
    {
      this.m_OnLButtonClickDelegate.Invoke(x, y);
      return;
    }
  }

  public void OnRButtonClick([In] int x, [In] int y)
  {
    if (this.m_OnRButtonClickDelegate != null)
    {
      this.m_OnRButtonClickDelegate.Invoke(x, y);
      return;
    }
  }

  public void CursorUpdatingRequested()
  {
    if (this.m_CursorUpdatingRequestedDelegate != null)
    {
      this.m_CursorUpdatingRequestedDelegate.Invoke();
      return;
    }
  }

  public void PausePositionChanged()
  {
    if (this.m_PausePositionChangedDelegate != null)
    {
      this.m_PausePositionChangedDelegate.Invoke();
      return;
    }
  }

  public void ViewportChanged()
  {
    if (this.m_ViewportChangedDelegate != null)
    {
      this.m_ViewportChangedDelegate.Invoke();
      return;
    }
  }

  public void OnLButtonDown()
  {
    if (this.m_OnLButtonDownDelegate != null)
    {
      this.m_OnLButtonDownDelegate.Invoke();
      return;
    }
  }

  public void OnLButtonUp()
  {
    if (this.m_OnLButtonUpDelegate != null)
    {
      this.m_OnLButtonUpDelegate.Invoke();
      return;
    }
  }

  /// <summary>
  /// Internal, so only code in this assembly, such as the event provider, creates helpers; the
  /// cookie stays 0 until Advise returns a real one.
  /// </summary>
  internal _DContViewerCtl_SinkHelper()
  {
    this.m_dwCookie = 0;
    this.m_NewPositionDelegate = null;
    this.m_CalibrationRequestDelegate = null;
    this.m_RButtonUpDelegate = null;
    this.m_AnimationStateChangedDelegate = null;
    this.m_OnLButtonClickDelegate = null;
    this.m_OnRButtonClickDelegate = null;
    this.m_CursorUpdatingRequestedDelegate = null;
    this.m_PausePositionChangedDelegate = null;
    this.m_ViewportChangedDelegate = null;
    this.m_OnLButtonDownDelegate = null;
    this.m_OnLButtonUpDelegate = null;
  }
	}
}
