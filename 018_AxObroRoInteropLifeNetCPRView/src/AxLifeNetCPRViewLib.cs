/*
 * Wraps three native ActiveX controls so Windows Forms can host them through AxHost: two container
 * controls share the ICPRViewContainer interface and differ only in CLSID and multicaster type,
 * and a header control exposes ICPRHeader. AxHost supplies the native object, AttachInterfaces
 * casts it into the ocx field, CreateSink hooks a multicaster onto the COM event connection point,
 * and DetachSink disconnects it. Each multicaster receives COM events, wraps their arguments in
 * small argument classes and calls the parent's internal Raise methods, which fire the public .NET
 * events. Properties and methods forward to ocx and throw InvalidActiveXStateException while it is
 * null, except the ambient colors and font, which fall back to the base control's values.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
namespace AxObroRo.Interop.LifeNetCPRView
{
	/// <summary>
	/// Hosts the control whose CLSID appears both in the attribute and, without braces, in the base
	/// constructor call, so the two strings must stay identical.
	/// </summary>
	[AxHost.ClsidAttribute("{6fe1d990-d670-49c6-9b98-4c882acabedd}")]
	[DefaultEvent("OnNavigate")]
	[DesignTimeVisible(true)]
	public class AxCPRViewContainerOneMinute : AxHost
	{
		
		/// <summary>
		/// Stays null until AttachInterfaces succeeds; because a failed cast is swallowed, every
		/// member below checks it before touching the native control.
		/// </summary>
		private ObroRo.Interop.LifeNetCPRView.ICPRViewContainer ocx = null;
		/// <summary>
		/// Receives the COM events and relays them to this control's Raise methods; it lives only
		/// as long as the connection made in CreateSink.
		/// </summary>
		private AxCPRViewContainerOneMinuteEventMulticaster eventMulticaster = null;
		/// <summary>
		/// Holds the connection made in CreateSink, which DetachSink later uses to disconnect the
		/// multicaster.
		/// </summary>
		private ConnectionPointCookie cookie = null;
		
		public AxCPRViewContainerOneMinute():base("6fe1d990-d670-49c6-9b98-4c882acabedd")
		{
		}

		
		/// <summary>
		/// Uses the ocx set by AttachInterfaces as the event source, and any failure here is
		/// swallowed, leaving the control working but raising no events.
		/// </summary>
		protected override void CreateSink()
		{
			// Create an event sink to sink events from the ActiveX control.
			try
			{
				eventMulticaster = new AxCPRViewContainerOneMinuteEventMulticaster(this);
				// Advises the multicaster on the native control's _ICPRViewContainerEvents
				// connection point; from here on, COM calls arrive at the multicaster's methods.
				cookie = new ConnectionPointCookie(this.ocx, eventMulticaster, typeof(ObroRo.Interop.LifeNetCPRView._ICPRViewContainerEvents));
			}
			catch 
			{
			}
		}

        protected override void DetachSink()
        {
            // Disconnect the event sink.
            try
            {
                // If CreateSink failed, cookie is still null and this call throws, which the empty
                // catch absorbs, so detaching never raises an error.
                this.cookie.Disconnect();
            }
            catch
            {
            }
        }

        protected override void AttachInterfaces()
        {
            // Cast the native object to the correct interface.
            try
            {
                // An InvalidCastException from an object that does not implement the interface is
                // swallowed, so ocx stays null and later calls throw InvalidActiveXStateException.
                this.ocx = (ObroRo.Interop.LifeNetCPRView.ICPRViewContainer)this.GetOcx();
            }
            catch 
            {
            }

        }
		/// <summary>
		/// These events fire only through the Raise methods below, which the multicaster calls; the
		/// new modifier hides inherited members of the same names, such as Control's OnKeyDown
		/// method.
		/// </summary>
		public new event _ICPRViewContainerEvents_OnNavigateEventHandler OnNavigate;
		public new event EventHandler CalibrationRequest;
		public new event _ICPRViewContainerEvents_OnRButtonClickEventHandler OnRButtonClick;
		public new event _ICPRViewContainerEvents_OnKeyDownEventHandler OnKeyDown;

        /// <summary>
        /// Checking for null first means an event with no subscribers is simply dropped; the sender
        /// passed in by the multicaster is this control, not the COM object.
        /// </summary>
        internal void RaiseOnOnNavigate(object sender, _ICPRViewContainerEvents_OnNavigateEvent e) {if (OnNavigate != null) { OnNavigate(sender,  e); }}
        internal void RaiseOnCalibrationRequest(object sender, EventArgs e) {if (CalibrationRequest != null) { CalibrationRequest(sender,  e); }}
        internal void RaiseOnOnRButtonClick(object sender, _ICPRViewContainerEvents_OnRButtonClickEvent e) {if (OnRButtonClick != null) { OnRButtonClick(sender,  e); }}
        internal void RaiseOnOnKeyDown(object sender, _ICPRViewContainerEvents_OnKeyDownEvent e) {if (OnKeyDown != null) { OnKeyDown(sender,  e); }}

		/// <summary>
		/// Uses the standard OLE background-color dispatch id, so the native control reads it as
		/// its ambient BackColor.
		/// </summary>
		[BindableAttribute(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispIdAttribute(-501)]
		[Browsable(true)]
		[ComAliasName("System.UInt32")]
		public override Color BackColor
		{
			get
			{
				// Reads the native value only once the control exists and its properties are
				// valid; before that, the value cached in the base class is returned.
				if (this.ocx != null && this.PropsValid())
				{
					return AxHost.GetColorFromOleColor(this.ocx.BackColor);
				}
				return base.BackColor;
			}
			set
			{
				// Stores the value in the base class first so it survives while no native control
				// exists, then pushes it converted to an OLE color when one does.
				base.BackColor = value;
				if (this.ocx != null)
				{
					this.ocx.BackColor = AxHost.GetOleColorFromColor(value);
				}
			}
		}
		
		/// <summary>
		/// Read-only; returns whatever object the native control exposes, and throws while ocx is
		/// null rather than returning null.
		/// </summary>
		[DispIdAttribute(1)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual object CPRView
		{
			get
			{
				if (this.ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CPRView",  AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.CPRView;
			}
		}

		/// <summary>
		/// Read-only vertical position reported by the native control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispIdAttribute(2)]
		public virtual int QuikViewVPosition
		{
			get
			{
				if (this.ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("QuikViewVPosition",  AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.QuikViewVPosition;
			}
		}
		
		/// <summary>
		/// Read-write; both accessors throw while ocx is null, so setting it before the control is
		/// created fails instead of being cached.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispIdAttribute(3)]
		public virtual int ScrollVPosition
		{
			get
			{
				if (this.ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ScrollVPosition",  AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.ScrollVPosition;
			}
			set
			{
				if (this.ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ScrollVPosition",  AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.ScrollVPosition = value;
			}
		}


		/// <summary>
		/// Declared virtual without override, so it hides Control.Refresh: a call through a
		/// Control-typed reference runs the base repaint, not this forwarding method.
		/// </summary>
		public virtual void Refresh()
		{
			if (this.ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Refresh", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.Refresh();
		}
	}

	/// <summary>
	/// Behaves the same as AxCPRViewContainerOneMinute apart from its CLSID and multicaster, so a
	/// change to either class usually needs the same change in the other.
	/// </summary>
	[AxHost.ClsidAttribute("{c09fa71b-560a-4b23-b2a7-e52993b912c6}")]
	[DefaultEvent("OnNavigate")]
	[DesignTimeVisible(true)]
	public class AxCPRViewContainerIntervals : AxHost
	{
		
		/// <summary>
		/// Null until AttachInterfaces casts the native object; all members below check it.
		/// </summary>
		private ObroRo.Interop.LifeNetCPRView.ICPRViewContainer ocx = null;
		private AxCPRViewContainerIntervalsEventMulticaster eventMulticaster = null;
		private ConnectionPointCookie cookie = null;
		
		public AxCPRViewContainerIntervals():base("c09fa71b-560a-4b23-b2a7-e52993b912c6")
		{
		}
		
		protected override void CreateSink()
		{
			// Create an event sink to sink events from the ActiveX control.
			try
			{
				eventMulticaster = new AxCPRViewContainerIntervalsEventMulticaster(this);
				// Connects the Intervals multicaster to the same event interface the one-minute
				// control uses.
				cookie = new ConnectionPointCookie(this.ocx, eventMulticaster, typeof(ObroRo.Interop.LifeNetCPRView._ICPRViewContainerEvents));
			}
			catch 
			{
			}
		}

        protected override void DetachSink()
        {
            // Disconnect the event sink.
            try
            {
                this.cookie.Disconnect();
            }
            catch
            {
            }
        }

        protected override void AttachInterfaces()
        {
            // Cast the native object to the correct interface.
            try
            {
                // A failed cast is swallowed here as well, leaving ocx null.
                this.ocx = (ObroRo.Interop.LifeNetCPRView.ICPRViewContainer)this.GetOcx();
            }
            catch 
            {
            }

        }
		public new event _ICPRViewContainerEvents_OnNavigateEventHandler OnNavigate;
		public new event EventHandler CalibrationRequest;
		public new event _ICPRViewContainerEvents_OnRButtonClickEventHandler OnRButtonClick;
		public new event _ICPRViewContainerEvents_OnKeyDownEventHandler OnKeyDown;

        /// <summary>
        /// Raised with this control as sender; without subscribers the event is dropped.
        /// </summary>
        internal void RaiseOnOnNavigate(object sender, _ICPRViewContainerEvents_OnNavigateEvent e) {if (OnNavigate != null) { OnNavigate(sender,  e); }}
        internal void RaiseOnCalibrationRequest(object sender, EventArgs e) {if (CalibrationRequest != null) { CalibrationRequest(sender,  e); }}
        internal void RaiseOnOnRButtonClick(object sender, _ICPRViewContainerEvents_OnRButtonClickEvent e) {if (OnRButtonClick != null) { OnRButtonClick(sender,  e); }}
        internal void RaiseOnOnKeyDown(object sender, _ICPRViewContainerEvents_OnKeyDownEvent e) {if (OnKeyDown != null) { OnKeyDown(sender,  e); }}

		[BindableAttribute(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispIdAttribute(-501)]
		[Browsable(true)]
		[ComAliasName("System.UInt32")]
		public override Color BackColor
		{
			get
			{
				// Falls back to the base value until the native control exists and its properties
				// are valid.
				if (this.ocx != null && this.PropsValid())
				{
					return AxHost.GetColorFromOleColor(this.ocx.BackColor);
				}
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				if (this.ocx != null)
				{
					this.ocx.BackColor = AxHost.GetOleColorFromColor(value);
				}
			}
		}

		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispIdAttribute(1)]
		public virtual object CPRView
		{
			get
			{
				if (this.ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("CPRView",  AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.CPRView;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispIdAttribute(2)]
		public virtual int QuikViewVPosition
		{
			get
			{
				if (this.ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("QuikViewVPosition",  AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.QuikViewVPosition;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispIdAttribute(3)]
		public virtual int ScrollVPosition
		{
			get
			{
				if (this.ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ScrollVPosition",  AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.ScrollVPosition;
			}
			set
			{
				if (this.ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("ScrollVPosition",  AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.ScrollVPosition = value;
			}
		}


		/// <summary>
		/// Hides Control.Refresh in the same way as the one-minute control's Refresh.
		/// </summary>
		public virtual void Refresh()
		{
			if (this.ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Refresh", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.Refresh();
		}
	}

	/// <summary>
	/// Exposes only the implemented COM event interface, with no generated class interface, so the
	/// connection point sees exactly _ICPRViewContainerEvents.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AxCPRViewContainerOneMinuteEventMulticaster : ObroRo.Interop.LifeNetCPRView._ICPRViewContainerEvents
	{
		
		/// <summary>
		/// The control whose events this instance raises; set once in the constructor.
		/// </summary>
		private AxCPRViewContainerOneMinute parent;
		
		public AxCPRViewContainerOneMinuteEventMulticaster(AxCPRViewContainerOneMinute parent)
		{
			this.parent = parent;
		}
		
		/// <summary>
		/// Wraps the date from the native control unchanged and raises OnNavigate on the parent.
		/// </summary>
		public virtual void OnNavigate( DateTime deviceDate)
		{
			_ICPRViewContainerEvents_OnNavigateEvent e = new _ICPRViewContainerEvents_OnNavigateEvent(deviceDate);
			this.parent.RaiseOnOnNavigate(this.parent, e);
		}

		/// <summary>
		/// The native event carries no data, so a fresh empty EventArgs is sent each time.
		/// </summary>
		public virtual void CalibrationRequest()
		{
			System.EventArgs e = new System.EventArgs();
			this.parent.RaiseOnCalibrationRequest(this.parent, e);
		}

		/// <summary>
		/// Passes wParam and lParam through unchanged; no decoding happens here.
		/// </summary>
		public virtual void OnRButtonClick( int wParam,  int lParam)
		{
			_ICPRViewContainerEvents_OnRButtonClickEvent e = new _ICPRViewContainerEvents_OnRButtonClickEvent(wParam, lParam);
			this.parent.RaiseOnOnRButtonClick(this.parent, e);
		}

		/// <summary>
		/// Forwards the key event's two integers as they arrive from the native control.
		/// </summary>
		public virtual void OnKeyDown( int wParam,  int lParam)
		{
			_ICPRViewContainerEvents_OnKeyDownEvent e = new _ICPRViewContainerEvents_OnKeyDownEvent(wParam, lParam);
			this.parent.RaiseOnOnKeyDown(this.parent, e);
		}

	}
	
	/// <summary>
	/// Plain holder for the OnNavigate argument, exposed as a public field rather than a property.
	/// </summary>
	public class _ICPRViewContainerEvents_OnNavigateEvent
	{
		public DateTime deviceDate;
		
		public _ICPRViewContainerEvents_OnNavigateEvent(DateTime deviceDate)
		{
			this.deviceDate = deviceDate;
		}
	}

	/// <summary>
	/// Holds the two raw integers of a right-button click exactly as the native control sent them.
	/// </summary>
	public class _ICPRViewContainerEvents_OnRButtonClickEvent
	{
		public int wParam;
		public int lParam;
		
		public _ICPRViewContainerEvents_OnRButtonClickEvent(int wParam, int lParam)
		{
			this.wParam = wParam;
			this.lParam = lParam;
		}
	}

	/// <summary>
	/// Holds the two raw integers of a key-down event.
	/// </summary>
	public class _ICPRViewContainerEvents_OnKeyDownEvent
	{
		public int wParam;
		public int lParam;
		
		public _ICPRViewContainerEvents_OnKeyDownEvent(int wParam, int lParam)
		{
			this.wParam = wParam;
			this.lParam = lParam;
		}
	}

	/// <summary>
	/// Handler signatures for the events that carry data; CalibrationRequest uses the standard
	/// EventHandler instead.
	/// </summary>
	public delegate void _ICPRViewContainerEvents_OnNavigateEventHandler(object sender, _ICPRViewContainerEvents_OnNavigateEvent e);
	public delegate void _ICPRViewContainerEvents_OnRButtonClickEventHandler(object sender, _ICPRViewContainerEvents_OnRButtonClickEvent e);
	public delegate void _ICPRViewContainerEvents_OnKeyDownEventHandler(object sender, _ICPRViewContainerEvents_OnKeyDownEvent e);
	
	/// <summary>
	/// Mirrors the one-minute multicaster but raises events on an AxCPRViewContainerIntervals
	/// parent.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AxCPRViewContainerIntervalsEventMulticaster : ObroRo.Interop.LifeNetCPRView._ICPRViewContainerEvents
	{
		
		private AxCPRViewContainerIntervals parent;
		
		public AxCPRViewContainerIntervalsEventMulticaster(AxCPRViewContainerIntervals parent)
		{
			this.parent = parent;
		}
		
		public virtual void OnNavigate( DateTime deviceDate)
		{
			_ICPRViewContainerEvents_OnNavigateEvent e = new _ICPRViewContainerEvents_OnNavigateEvent(deviceDate);
			this.parent.RaiseOnOnNavigate(this.parent, e);
		}

		public virtual void CalibrationRequest()
		{
			System.EventArgs e = new System.EventArgs();
			this.parent.RaiseOnCalibrationRequest(this.parent, e);
		}

		public virtual void OnRButtonClick( int wParam,  int lParam)
		{
			_ICPRViewContainerEvents_OnRButtonClickEvent e = new _ICPRViewContainerEvents_OnRButtonClickEvent(wParam, lParam);
			this.parent.RaiseOnOnRButtonClick(this.parent, e);
		}

		public virtual void OnKeyDown( int wParam,  int lParam)
		{
			_ICPRViewContainerEvents_OnKeyDownEvent e = new _ICPRViewContainerEvents_OnKeyDownEvent(wParam, lParam);
			this.parent.RaiseOnOnKeyDown(this.parent, e);
		}

	}
	
	
	/// <summary>
	/// Hosts the header control, which overrides no sink methods and declares no events, so it only
	/// forwards properties and method calls.
	/// </summary>
	[AxHost.ClsidAttribute("{88be453d-2bfe-4329-a18c-8c791cf7fae6}")]
	[DesignTimeVisible(true)]
	public class AxCPRHeader: AxHost
	{
		
		/// <summary>
		/// Null until AttachInterfaces casts the native object to ICPRHeader; checked by every
		/// member.
		/// </summary>
		private ObroRo.Interop.LifeNetCPRView.ICPRHeader ocx = null;
		
		public AxCPRHeader():base("88be453d-2bfe-4329-a18c-8c791cf7fae6")
		{
		}
		
		protected override void AttachInterfaces()
		{
			// Cast the native object to the correct interface.
			try
			{
				this.ocx = (ObroRo.Interop.LifeNetCPRView.ICPRHeader)this.GetOcx();
			}
			catch 
			{
			}

		}

		[BindableAttribute(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispIdAttribute(-501)]
		[Browsable(true)]
		[ComAliasName("System.UInt32")]
		public override Color BackColor
		{
			get
			{
				if (this.ocx != null && this.PropsValid())
				{
					return AxHost.GetColorFromOleColor(this.ocx.BackColor);
				}
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				if (this.ocx != null)
				{
					this.ocx.BackColor = AxHost.GetOleColorFromColor(value);
				}
			}
		}

		/// <summary>
		/// Uses the standard OLE font dispatch id; the getter converts the native IFontDisp to a
		/// Font and otherwise falls back to the base font.
		/// </summary>
		[BindableAttribute(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispIdAttribute(-512)]
		[Browsable(true)]
		[ComAliasName("stdole.IFontDisp")]
		public override Font Font
		{
			get
			{
				if (this.ocx != null && this.PropsValid())
				{
					return AxHost.GetFontFromIFont(this.ocx.Font);
				}
				return base.Font;
			}
			set
			{
				// Caches the font in the base class before converting it to an IFontDisp for the
				// native control, so a font set early is not lost.
				base.Font = value;
				if (this.ocx != null)
				{
					this.ocx.Font = (stdole.IFontDisp)AxHost.GetIFontFromFont(value);
				}
			}
		}

		/// <summary>
		/// Uses the standard OLE foreground-color dispatch id, with the same cache-then-forward
		/// pattern as BackColor.
		/// </summary>
		[BindableAttribute(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispIdAttribute(-513)]
		[Browsable(true)]
		[ComAliasName("System.UInt32")]
		public override Color ForeColor
		{
			get
			{
				if (this.ocx != null && this.PropsValid())
				{
					return AxHost.GetColorFromOleColor(this.ocx.ForeColor);
				}
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
				if (this.ocx != null)
				{
					this.ocx.ForeColor = AxHost.GetOleColorFromColor(value);
				}
			}
		}

		/// <summary>
		/// Unlike the ambient properties, this has no cached fallback: reading or writing it throws
		/// until the native control exists.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DispIdAttribute(5)]
		public virtual bool HeaderBorderVisible
		{
			get
			{
				if (this.ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("HeaderBorderVisible",  AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.HeaderBorderVisible;
			}
			set
			{
				if (this.ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("HeaderBorderVisible",  AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.HeaderBorderVisible = value;
			}
		}

		/// <summary>
		/// Passes the id, title and value straight to the native control; how the id selects an
		/// entry is decided there.
		/// </summary>
		public virtual void SetTitleValue(int lID, string bstrTitle, string bstrValue)
		{
			if (this.ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetTitleValue", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.SetTitleValue(lID, bstrTitle, bstrValue);
		}

		/// <summary>
		/// Throws while ocx is null, so clearing before the control is created fails rather than
		/// being ignored.
		/// </summary>
		public virtual void Clear()
		{
			if (this.ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Clear", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.Clear();
		}

		/// <summary>
		/// Forwards the note text unchanged.
		/// </summary>
		public virtual void SetNoteString(string bstrNote)
		{
			if (this.ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetNoteString", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.SetNoteString(bstrNote);
		}

		/// <summary>
		/// Forwards the indicator text unchanged, with the same null check as the other methods.
		/// </summary>
		public virtual void SetNonPaddlesIntervalsIndicatorString(string bstrNonPaddlesIntervalsIndicatorString)
		{
			if (this.ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetNonPaddlesIntervalsIndicatorString", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.SetNonPaddlesIntervalsIndicatorString(bstrNonPaddlesIntervalsIndicatorString);
		}
	}
}
