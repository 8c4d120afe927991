/*
 * Turns each callback on the _DContViewerCtl interface into a call to the matching Raise method on
 * an AxContViewerCtrl. Each callback wraps its arguments in an event object and passes the parent
 * as both target and sender, so handlers see the control rather than this relay. Callbacks without
 * arguments send a fresh empty System.EventArgs. Only NewPosition sends data back to its caller.
 */
namespace AxObroRo.Interop.LifeNetContViewCtrl
{
	public class _DContViewerCtl_NewPositionEvent
	{
		/// <summary>
		/// This field is public and writable on purpose: handlers may change it, and NewPosition
		/// copies the final value back to its caller.
		/// </summary>
		public System.DateTime datePos;
		public _DContViewerCtl_NewPositionEvent (System.DateTime datePos)
		{
			this.datePos = datePos;
		}
	}

	public class _DContViewerCtl_OnLButtonClickEvent
	{
		/// <summary>
		/// These hold the raw values given to the callback, unchanged. No meaning is decoded from
		/// them here.
		/// </summary>
		public int wParam;
		public int lParam;
		public _DContViewerCtl_OnLButtonClickEvent (int wParam, int lParam)
		{
			this.wParam = wParam;
			this.lParam = lParam;
		}
	}

	public class _DContViewerCtl_OnRButtonClickEvent
	{
		public int wParam;
		public int lParam;
		public _DContViewerCtl_OnRButtonClickEvent (int wParam, int lParam)
		{
			this.wParam = wParam;
			this.lParam = lParam;
		}
	}

	/// <summary>
	/// With ClassInterfaceType.None, COM sees only the implemented _DContViewerCtl interface and no
	/// class interface is generated.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AxContViewerCtrlEventMulticaster :
		ObroRo.Interop.LifeNetContViewCtrl._DContViewerCtl
	{
		
		/// <summary>
		/// This is the only state. It must not be null, or every callback throws when it calls a
		/// Raise method.
		/// </summary>
		private AxContViewerCtrl parent;

		public AxContViewerCtrlEventMulticaster(AxContViewerCtrl parent)		{
			this.parent = parent;
		}

		public virtual void NewPosition(
			ref System.DateTime datePos)
		{
			_DContViewerCtl_NewPositionEvent e = new _DContViewerCtl_NewPositionEvent(datePos);
			parent.RaiseOnNewPosition(parent, e);
			// The write-back sends handler edits to the ref caller. For example, a handler that
			// sets e.datePos to noon makes the caller receive noon.
			datePos = e.datePos;

		}

		public virtual void CalibrationRequest()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnCalibrationRequest(parent, e);

		}

		public virtual void RButtonUp()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnRButtonUp(parent, e);

		}

		public virtual void AnimationStateChanged()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnAnimationStateChanged(parent, e);

		}

		public virtual void OnLButtonClick(
			int wParam,
			int lParam)
		{
			_DContViewerCtl_OnLButtonClickEvent e = new _DContViewerCtl_OnLButtonClickEvent(wParam, lParam);
			parent.RaiseOnOnLButtonClick(parent, e);

		}

		public virtual void OnRButtonClick(
			int wParam,
			int lParam)
		{
			_DContViewerCtl_OnRButtonClickEvent e = new _DContViewerCtl_OnRButtonClickEvent(wParam, lParam);
			parent.RaiseOnOnRButtonClick(parent, e);

		}

		public virtual void CursorUpdatingRequested()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnCursorUpdatingRequested(parent, e);

		}

		public virtual void PausePositionChanged()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnPausePositionChanged(parent, e);

		}

		public virtual void ViewportChanged()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnViewportChanged(parent, e);
		}

		public virtual void OnLButtonDown()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnOnLButtonDown(parent, e);

		}

		public virtual void OnLButtonUp()
		{
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnOnLButtonUp(parent, e);

		}
	}

	/// <summary>
	/// These delegates match the event objects above, one delegate for each class that carries
	/// data.
	/// </summary>
	public delegate void _DContViewerCtl_NewPositionEventHandler(object sender, _DContViewerCtl_NewPositionEvent e);

	public delegate void _DContViewerCtl_OnLButtonClickEventHandler(object sender, _DContViewerCtl_OnLButtonClickEvent e);

	public delegate void _DContViewerCtl_OnRButtonClickEventHandler(object sender, _DContViewerCtl_OnRButtonClickEvent e);
}
