/*
 * Wraps an ActiveX trend-viewer control, picked by its CLSID, as a Windows Forms control so forms
 * and .NET code can host and drive it, with compiler warning 1591 (missing XML documentation)
 * turned off for the file. AxHost creates the COM instance, and AttachInterfaces casts it to
 * ILNTrendView and stores it in ocx, to which the properties and public methods forward.
 * CreateSink connects an AxLNTrendViewEventMulticaster to the control's _DTrendViewerCrtl event
 * interface. COM callbacks then enter the multicaster, pass through the internal Raise methods and
 * fire .NET events with the wrapper as sender. While ocx is null, most members throw
 * InvalidActiveXStateException; BackColor and ForeColor instead fall back to AxHost's stored
 * values.
 */
#pragma warning disable 1591

namespace AxObroRo.Interop.LifeNetTrendView
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Drawing;
    using System.Windows.Forms;
    


    /// <summary>
    /// The ClsidAttribute and the string given to the base constructor name the same COM class, and
    /// AxHost creates that class. DefaultEvent makes a designer double-click wire up
    /// CalibrationRequest.
    /// </summary>
    [AxHost.ClsidAttribute("{33a805ea-f5bc-445e-bfba-b3ec4b92c27e}")]
    [DesignTimeVisible(true)]
    [DefaultEvent("CalibrationRequest")]
    public class AxLNTrendView : AxHost
    {
        /// <summary>
        /// Typed view of the hosted COM object, set only by AttachInterfaces; it stays null if that
        /// cast fails or the control has not been created yet.
        /// </summary>
        private ObroRo.Interop.LifeNetTrendView.ILNTrendView ocx;
        
        /// <summary>
        /// Sink object that receives the control's COM events; it is kept in a field so it stays
        /// reachable for as long as the connection lives.
        /// </summary>
        private AxLNTrendViewEventMulticaster eventMulticaster;
        /// <summary>
        /// Handle for the event connection made in CreateSink; DetachSink uses it to disconnect,
        /// and it stays null if CreateSink failed.
        /// </summary>
        private ConnectionPointCookie cookie;
        
        /// <summary>
        /// The base constructor gets the same CLSID as the class attribute, so AxHost instantiates
        /// this exact ActiveX class.
        /// </summary>
        public AxLNTrendView() : 
                base("33a805ea-f5bc-445e-bfba-b3ec4b92c27e")
        {
        }
        
        /// <summary>
        ///Whether the control automatically resizes
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(-500)]
        public virtual bool CtlAutoSize
        {
            get
            {
                // Every forwarding member begins with this guard, so using the property before the
                // ActiveX control exists gives a clear AxHost error rather than a
                // NullReferenceException.
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlAutoSize", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The Ctl prefix keeps this property apart from Control.AutoSize, while DISPID
                // -500 is the standard OLE AutoSize dispatch id, so the value is read from the
                // ActiveX control.
                return this.ocx.AutoSize;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlAutoSize", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AutoSize = value;
            }
        }
        
        [Browsable(true)]
        [DispIdAttribute(-501)]
        [ComAliasName("System.UInt32")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color BackColor
        {
            get
            {
                // PropsValid tells whether AxHost can currently read properties from the control;
                // if it cannot, or ocx is null, the locally kept color is returned instead of
                // throwing.
                if ((((this.ocx != null) 
                            && this.PropsValid())))
                {
                    // The control returns an OLE_COLOR (a uint, as the ComAliasName notes), and
                    // AxHost converts it to a Color.
                    return GetColorFromOleColor(this.ocx.BackColor);
                }
                return base.BackColor;
            }
            set
            {
                // The base value is set first, so the color survives even when ocx is null and is
                // still there for the getter's fallback.
                base.BackColor = value;
                if ((this.ocx != null))
                {
                    // The conversion packs the color in blue-green-red order, so Color.Red (R=255,
                    // G=0, B=0) is sent as 0x0000FF, which is 255.
                    this.ocx.BackColor = GetOleColorFromColor(value);
                }
            }
        }
        
        [DispIdAttribute(-513)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(true)]
        [ComAliasName("System.UInt32")]
        public override System.Drawing.Color ForeColor
        {
            get
            {
                // Works the same way as BackColor: with no live control or no valid properties,
                // the getter returns the AxHost value instead of throwing.
                if ((((this.ocx != null) 
                            && this.PropsValid())))
                {
                    return GetColorFromOleColor(this.ocx.ForeColor);
                }
                return base.ForeColor;
            }
            set
            {
                // As with BackColor, the value is kept locally before it is pushed to the control,
                // so it is not lost while ocx is null.
                base.ForeColor = value;
                if ((this.ocx != null))
                {
                    this.ocx.ForeColor = GetOleColorFromColor(value);
                }
            }
        }
        
        /// <summary>
        ///Gridline Color
        /// </summary>
        [DispIdAttribute(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color GridColor
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("GridColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Unlike BackColor and ForeColor, this color has no local fallback and needs a
                // live control for both reading and writing.
                return GetColorFromOleColor(this.ocx.GridColor);
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("GridColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.GridColor = GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        ///Duration of trend data
        /// </summary>
        [DispIdAttribute(3)]
        [Bindable(BindableSupport.Yes)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ObroRo.Interop.LifenetInterfaceDefs.Duration Duration
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Duration", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The enum value is passed to and from the COM control without any check or
                // conversion here.
                return this.ocx.Duration;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Duration", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Duration = value;
            }
        }
        
        /// <summary>
        ///Date Time of Monitoring Unit
        ///                with offset
        /// </summary>
        [DispIdAttribute(6)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double DateTimeAdjustment
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DateTimeAdjustment", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The double is forwarded as received; this wrapper applies no unit or range
                // handling.
                return this.ocx.DateTimeAdjustment;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DateTimeAdjustment", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DateTimeAdjustment = value;
            }
        }
        
        /// <summary>
        ///CO2Units.
        /// </summary>
        [DispIdAttribute(7)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ObroRo.Interop.LifenetInterfaceDefs.ETCO2_UNITS CO2Units
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CO2Units", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CO2Units;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CO2Units", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CO2Units = value;
            }
        }
        
        /// <summary>
        ///BPUnits - for bp
        /// </summary>
        [DispIdAttribute(8)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ObroRo.Interop.LifenetInterfaceDefs.BP_UNITS BPUnits
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("BPUnits", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.BPUnits;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("BPUnits", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BPUnits = value;
            }
        }
        
        /// <summary>
        ///Viewer style
        /// </summary>
        [DispIdAttribute(9)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ObroRo.Interop.LifeNetTrendView.TREND_STYLE TrendStyle
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("TrendStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.TrendStyle;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("TrendStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.TrendStyle = value;
            }
        }
        
        /// <summary>
        ///Should the name of the channel be drawn
        /// </summary>
        [DispIdAttribute(10)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int ShowName
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // This value is an int rather than a bool, and it is forwarded unchanged, so any
                // meaning of values other than 0 and 1 is up to the control.
                return this.ocx.ShowName;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowName = value;
            }
        }
        
        /// <summary>
        ///Should channel location be drawn
        /// </summary>
        [DispIdAttribute(11)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DisplayLocation
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayLocation", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayLocation;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayLocation", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayLocation = value;
            }
        }
        
        /// <summary>
        ///Should the watermark be shown
        /// </summary>
        [DispIdAttribute(12)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShowWatermark
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowWatermark", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowWatermark;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ShowWatermark", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowWatermark = value;
            }
        }
        
        /// <summary>
        ///Handle to container window if any
        /// </summary>
        [DispIdAttribute(13)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [ComAliasName("System.Int32")]
        public virtual int ContainerWindow
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ContainerWindow", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Browsable(false) keeps this handle out of the property grid, so it can only be
                // set from code.
                return this.ocx.ContainerWindow;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ContainerWindow", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ContainerWindow = value;
            }
        }
        
        /// <summary>
        ///TemperatureUnits.
        /// </summary>
        [DispIdAttribute(14)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ObroRo.Interop.LifenetInterfaceDefs.TEMPERATURE_UNITS TemperatureUnits
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("TemperatureUnits", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.TemperatureUnits;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("TemperatureUnits", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.TemperatureUnits = value;
            }
        }


        /// <summary>
        /// Fired through RaiseOnCalibrationRequest when the control calls the multicaster's
        /// CalibrationRequest.
        /// </summary>
        public event System.EventHandler CalibrationRequest;

        public event System.EventHandler RButtonUp;

        public event System.EventHandler LButtonUp;

        /// <summary>
        /// The name ends in Event so it does not collide with Control.KeyDown; its arguments carry
        /// the raw COM values.
        /// </summary>
        public event _DTrendViewerCrtl_KeyDownEventHandler KeyDownEvent;

        /// <summary>
        ///Pass in a pdo that has an Episode section.
        /// </summary>
        public virtual void AttachPDO(object pEpisode)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("AttachPDO", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The argument goes to the COM control as an untyped object, and this wrapper does not
            // check what kind of object it is.
            this.ocx.AttachPDO(pEpisode);
        }
        
        /// <summary>
        ///Copy what is on the instrument in its current state.
        /// </summary>
        public virtual void Copy()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Copy", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Copy();
        }
        
        /// <summary>
        ///Refresh
        /// </summary>
        public virtual void Refresh()
        {
            // Declared virtual rather than override, so calls through a Control reference reach
            // Control.Refresh, while calls through this type reach the ActiveX method and need a
            // live control.
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Refresh", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Refresh();
        }
        
        /// <summary>
        /// Called by base class when the wrapper is instantiated.
        /// Since the call is coming from the base constructor, the user code
        /// will not be instantiated yet and any calls to its methods
        /// in this function will fail.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                // The multicaster keeps a reference back to this wrapper, so events can be sent to
                // .NET subscribers from there.
                eventMulticaster = new AxLNTrendViewEventMulticaster(this);
                // Asks the control for its connection point for the _DTrendViewerCrtl interface
                // and registers the multicaster with it; if that fails, the empty catch leaves the
                // wrapper working but without events.
                cookie = new ConnectionPointCookie(this.ocx, eventMulticaster, typeof(ObroRo.Interop.LifeNetTrendView._DTrendViewerCrtl));
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Called by the base class to detach sink.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                // If CreateSink failed, cookie is null, and the NullReferenceException here is
                // caught as well, so detaching never throws.
                cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Called by the base class to attach to interfaces.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // GetOcx returns the raw COM object, and the cast fails if it does not implement
                // ILNTrendView; in that case ocx stays null and the members later throw
                // InvalidActiveXStateException.
                this.ocx = ((ObroRo.Interop.LifeNetTrendView.ILNTrendView)(this.GetOcx()));
            }
            catch (Exception)
            {
            }
        }
        
        internal void RaiseOnCalibrationRequest(object sender, System.EventArgs e)
        {
            // With no subscribers the COM event is dropped silently; the same check is made in
            // each Raise method below.
            if (CalibrationRequest != null)
            {
                CalibrationRequest(sender, e);
            }
        }

        internal void RaiseOnRButtonUp(object sender, System.EventArgs e)
        {
            if (RButtonUp != null)
            {
                RButtonUp(sender, e);
            }
        }

        internal void RaiseOnLButtonUp(object sender, System.EventArgs e)
        {
            if (LButtonUp != null)
            {
                LButtonUp(sender, e);
            }
        }

        internal void RaiseOnKeyDownEvent(object sender, _DTrendViewerCrtl_KeyDownEvent e)
        {
            if (KeyDownEvent != null)
            {
                KeyDownEvent(sender, e);
            }
        }
    }

    /// <summary>
    /// Holds the two KeyDown callback arguments exactly as they came from COM, typed object because
    /// they arrive untyped; handlers must cast them themselves.
    /// </summary>
    public class _DTrendViewerCrtl_KeyDownEvent
    {
        public object vntChar;

        public object vntFlag;

        public _DTrendViewerCrtl_KeyDownEvent(object vntChar, object vntFlag)
        {
            this.vntChar = vntChar;
            this.vntFlag = vntFlag;
        }
    }

    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so COM sees the sink only
    /// through the _DTrendViewerCrtl interface it implements.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxLNTrendViewEventMulticaster : ObroRo.Interop.LifeNetTrendView._DTrendViewerCrtl
    {
        /// <summary>
        /// The wrapper whose Raise methods receive the events; it is set once in the constructor
        /// and never changed.
        /// </summary>
        private AxLNTrendView parent;

        public AxLNTrendViewEventMulticaster(AxLNTrendView parent)
        {
            this.parent = parent;
        }

        public virtual void CalibrationRequest()
        {
            // Each callback makes a fresh empty EventArgs, since the COM event carries no data.
            System.EventArgs e = new System.EventArgs();
            // The wrapper, not the COM object, is passed as sender, so handlers see the control
            // they subscribed to.
            parent.RaiseOnCalibrationRequest(parent, e);
        }

        public virtual void RButtonUp()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnRButtonUp(parent, e);
        }

        public virtual void LButtonUp()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnLButtonUp(parent, e);
        }

        public virtual void KeyDown(object vntChar, object vntFlag)
        {
            // Both COM arguments are wrapped without conversion before being handed to the
            // wrapper's KeyDownEvent.
            _DTrendViewerCrtl_KeyDownEvent e = new _DTrendViewerCrtl_KeyDownEvent(vntChar, vntFlag);
            parent.RaiseOnKeyDownEvent(parent, e);
        }
    }

    /// <summary>
    /// Handler type for KeyDownEvent; it takes the argument class directly instead of an EventArgs
    /// subclass.
    /// </summary>
    public delegate void _DTrendViewerCrtl_KeyDownEventHandler(object sender, _DTrendViewerCrtl_KeyDownEvent e);
}
