/*
 * Hosts an ActiveX viewer control in Windows Forms by deriving from AxHost and exposing its COM
 * interface as ordinary .NET properties, methods and events. AxHost calls AttachInterfaces to
 * store the control's interface in ocx. Each property and method then forwards to ocx and throws
 * InvalidActiveXStateException while ocx is null, except BackColor and ForeColor, which fall back
 * to the base Control values. CreateSink connects a multicaster object to the control's event
 * interface, and each COM event it receives is relayed through an internal Raise method to the
 * matching .NET event. CreateSink passes ocx as the event source, so it depends on
 * AttachInterfaces having run first.
 */
#pragma warning disable 1591

namespace AxObroRo.Interop.LifeNetStaticViewCtrl
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>
    /// The CLSID here must match the string passed to the base constructor, because AxHost creates
    /// the COM object from that value.
    /// </summary>
    [AxHost.ClsidAttribute("{b02d9233-280d-412f-b849-5fad3d4115c8}")]
    [DefaultEvent("CalibrationRequest")]
    [DesignTimeVisible(true)]
    public class AxStaticViewCtrl : AxHost
    {
        /// <summary>
        /// Null until AttachInterfaces succeeds; every forwarding member below tests it first.
        /// </summary>
        private ObroRo.Interop.LifeNetStaticViewCtrl.IStaticViewCtrl
            ocx = null;

        /// <summary>
        /// Created in CreateSink and kept so the COM side holds a live sink for as long as events
        /// are connected.
        /// </summary>
        private AxStaticViewCtrlEventMulticaster eventMulticaster = null;

        /// <summary>
        /// Holds the connection-point link made in CreateSink; DetachSink disconnects through it.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie = null;

        /// <summary>
        /// Hands the class id to AxHost, which uses it to instantiate the ActiveX control when the
        /// handle is created.
        /// </summary>
        public AxStaticViewCtrl():
            base("b02d9233-280d-412f-b849-5fad3d4115c8")
        {
        }

        /// <summary>
        /// DispId -500 is the standard OLE AutoSize property. The Ctl prefix keeps this apart from
        /// the inherited Control.AutoSize, which this property neither reads nor changes.
        /// </summary>
        [DispId(-500)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool CtlAutoSize
        {
            get
            {
                // A missing interface raises an AxHost exception rather than returning a default,
                // so callers must wait until the control is created.
                if ((this.ocx != null))
                {
                    return this.ocx.AutoSize;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("CtlAutoSize", AxHost.ActiveXInvokeKind.PropertyGet);
                }
            }
            set
            {
                if ((this.ocx != null))
                {
                    this.ocx.AutoSize = value;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("CtlAutoSize", AxHost.ActiveXInvokeKind.PropertySet);
                }
            }
        }

        /// <summary>
        /// DispId -501 is the standard OLE BackColor. Hidden serialization keeps the designer from
        /// writing this value into generated code.
        /// </summary>
        [DispId(-501)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(true)]
        [ComAliasName("System.UInt32")]
        public override System.Drawing.Color BackColor
        {
            get
            {
                // The control's value is read only when ocx exists and AxHost reports its property
                // state valid; otherwise the value cached in the base Control is returned.
                if ((this.ocx != null) && this.PropsValid())
                {
                    return GetColorFromOleColor(this.ocx.BackColor);
                }
                else
                {
                    return base.BackColor;
                }
            }
            set
            {
                // The base value is stored first, so a color set before the control exists
                // survives there and the getter can return it until ocx is attached.
                base.BackColor = value;
                if ((this.ocx != null))
                {
                    // The Color is converted to its packed OLE form; for example, Color.Red
                    // becomes 0x000000FF, with red in the low byte.
                    this.ocx.BackColor = GetOleColorFromColor(value);
                }
            }
        }

        /// <summary>
        /// DispId -513 is the standard OLE ForeColor; it follows the same rules as BackColor:
        /// cached in the base Control, with the control's value used once it is valid.
        /// </summary>
        [DispId(-513)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(true)]
        [ComAliasName("System.UInt32")]
        public override System.Drawing.Color ForeColor
        {
            get
            {
                if ((this.ocx != null) && this.PropsValid())
                {
                    return GetColorFromOleColor(this.ocx.ForeColor);
                }
                else
                {
                    return base.ForeColor;
                }
            }
            set
            {
                base.ForeColor = value;
                if ((this.ocx != null))
                {
                    this.ocx.ForeColor = GetOleColorFromColor(value);
                }
            }
        }

        /// <summary>
        /// Passed through unchanged as a double; this wrapper places no range on it.
        /// </summary>
        [DispId(5)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double DateTimeAdjustment
        {
            get
            {
                if ((this.ocx != null))
                {
                    return this.ocx.DateTimeAdjustment;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("DateTimeAdjustment", AxHost.ActiveXInvokeKind.PropertyGet);
                }
            }
            set
            {
                if ((this.ocx != null))
                {
                    this.ocx.DateTimeAdjustment = value;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("DateTimeAdjustment", AxHost.ActiveXInvokeKind.PropertySet);
                }
            }
        }

        [DispId(6)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShowName
        {
            get
            {
                if ((this.ocx != null))
                {
                    return this.ocx.ShowName;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("ShowName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
            }
            set
            {
                if ((this.ocx != null))
                {
                    this.ocx.ShowName = value;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("ShowName", AxHost.ActiveXInvokeKind.PropertySet);
                }
            }
        }

        /// <summary>
        /// Unlike BackColor, there is no fallback here: without ocx both get and set throw. Values
        /// are converted between Color and the OLE integer form in each direction.
        /// </summary>
        [DispId(7)]
        [ComAliasName("System.UInt32")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Color GridColor
        {
            get
            {
                if ((this.ocx != null))
                {
                    return GetColorFromOleColor(this.ocx.GridColor);
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("GridColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
            }
            set
            {
                if ((this.ocx != null))
                {
                    this.ocx.GridColor = GetOleColorFromColor(value);
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("GridColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
            }
        }

        /// <summary>
        /// The unit enums come from the interface definitions library and are passed to the control
        /// without checking.
        /// </summary>
        [DispId(8)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ObroRo.Interop.LifenetInterfaceDefs.ETCO2_UNITS EtCO2Units
        {
            get
            {
                if ((this.ocx != null))
                {
                    return this.ocx.EtCO2Units;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("EtCO2Units", AxHost.ActiveXInvokeKind.PropertyGet);
                }
            }
            set
            {
                if ((this.ocx != null))
                {
                    this.ocx.EtCO2Units = value;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("EtCO2Units", AxHost.ActiveXInvokeKind.PropertySet);
                }
            }
        }

        [DispId(9)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ObroRo.Interop.LifenetInterfaceDefs.BP_UNITS BPUnits
        {
            get
            {
                if ((this.ocx != null))
                {
                    return this.ocx.BPUnits;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("BPUnits", AxHost.ActiveXInvokeKind.PropertyGet);
                }
            }
            set
            {
                if ((this.ocx != null))
                {
                    this.ocx.BPUnits = value;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("BPUnits", AxHost.ActiveXInvokeKind.PropertySet);
                }
            }
        }

        /// <summary>
        /// Like the other control-specific properties, this one throws instead of caching when the
        /// control is absent.
        /// </summary>
        [DispId(20)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ObroRo.Interop.LifenetInterfaceDefs.SweepSpeed SweepSpeed
        {
            get
            {
                if ((this.ocx != null))
                {
                    return this.ocx.SweepSpeed;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("SweepSpeed", AxHost.ActiveXInvokeKind.PropertyGet);
                }
            }
            set
            {
                if ((this.ocx != null))
                {
                    this.ocx.SweepSpeed = value;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("SweepSpeed", AxHost.ActiveXInvokeKind.PropertySet);
                }
            }
        }

        [DispId(31)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DisplayLocation
        {
            get
            {
                if ((this.ocx != null))
                {
                    return this.ocx.DisplayLocation;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayLocation", AxHost.ActiveXInvokeKind.PropertyGet);
                }
            }
            set
            {
                if ((this.ocx != null))
                {
                    this.ocx.DisplayLocation = value;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayLocation", AxHost.ActiveXInvokeKind.PropertySet);
                }
            }
        }

        [DispId(32)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShowWatermark
        {
            get
            {
                if ((this.ocx != null))
                {
                    return this.ocx.ShowWatermark;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("ShowWatermark", AxHost.ActiveXInvokeKind.PropertyGet);
                }
            }
            set
            {
                if ((this.ocx != null))
                {
                    this.ocx.ShowWatermark = value;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("ShowWatermark", AxHost.ActiveXInvokeKind.PropertySet);
                }
            }
        }

        [DispId(33)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ObroRo.Interop.LifenetInterfaceDefs.TEMPERATURE_UNITS TemperatureUnits
        {
            get
            {
                if ((this.ocx != null))
                {
                    return this.ocx.TemperatureUnits;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("TemperatureUnits", AxHost.ActiveXInvokeKind.PropertyGet);
                }
            }
            set
            {
                if ((this.ocx != null))
                {
                    this.ocx.TemperatureUnits = value;
                }
                else
                {
                    throw new AxHost.InvalidActiveXStateException("TemperatureUnits", AxHost.ActiveXInvokeKind.PropertySet);
                }
            }
        }

        /// <summary>
        /// Raised from the multicaster when the control fires its calibration request; the sender
        /// is this wrapper, not the COM object.
        /// </summary>
        public event EventHandler CalibrationRequest;

        public event EventHandler RButtonUp;

        public event EventHandler LButtonUp;

        /// <summary>
        /// Named KeyDownEvent so it does not clash with the inherited Control.KeyDown event; its
        /// arguments carry the raw values sent by the control.
        /// </summary>
        public event _DStaticViewerCrtl_KeyDownEventHandler KeyDownEvent;

        /// <summary>
        /// The object is handed to the COM method as-is; any marshaling to a COM type is left to
        /// the interop layer.
        /// </summary>
        public virtual void AttachPDO(object pEpisode)
        {
            if ((this.ocx != null))
            {
                this.ocx.AttachPDO(pEpisode);
            }
            else
            {
                throw new AxHost.InvalidActiveXStateException("AttachPDO", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
        }

        /// <summary>
        /// Forwards the device-context handle, the offsets and the filtered flag unchanged; the
        /// caller owns the DC and must keep it valid during the call.
        /// </summary>
        public virtual void PrintOut(int hDC, short left, short top, bool bFiltered)
        {
            if ((this.ocx != null))
            {
                this.ocx.PrintOut(hDC, left, top, bFiltered);
            }
            else
            {
                throw new AxHost.InvalidActiveXStateException("PrintOut", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
        }

        /// <summary>
        /// Declared without override or new, so it hides Control.Refresh: a call made through a
        /// Control reference runs the base method, not this one.
        /// </summary>
        public virtual void Refresh()
        {
            if ((this.ocx != null))
            {
                this.ocx.Refresh();
            }
            else
            {
                throw new AxHost.InvalidActiveXStateException("Refresh", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
        }

        public virtual void Copy()
        {
            if ((this.ocx != null))
            {
                this.ocx.Copy();
            }
            else
            {
                throw new AxHost.InvalidActiveXStateException("Copy", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
        }

        public virtual void SetFilter(ObroRo.Interop.LifenetInterfaceDefs.Lead_Type type, ObroRo.Interop.LifenetInterfaceDefs.Filter_ID newVal)
        {
            if ((this.ocx != null))
            {
                // The casts convert to the same enum types and change nothing; both values go to
                // the control unchanged.
                this.ocx.SetFilter(((ObroRo.Interop.LifenetInterfaceDefs.Lead_Type)(type)), ((ObroRo.Interop.LifenetInterfaceDefs.Filter_ID)(newVal)));
            }
            else
            {
                throw new AxHost.InvalidActiveXStateException("SetFilter", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
        }

        /// <summary>
        /// The local starts at the enum default and is always replaced by the control's answer
        /// before it is returned.
        /// </summary>
        public virtual ObroRo.Interop.LifenetInterfaceDefs.Filter_ID GetFilter(ObroRo.Interop.LifenetInterfaceDefs.Lead_Type type)
        {
            if ((this.ocx != null))
            {
                ObroRo.Interop.LifenetInterfaceDefs.Filter_ID ret = default(ObroRo.Interop.LifenetInterfaceDefs.Filter_ID);
                ret = this.ocx.GetFilter(((ObroRo.Interop.LifenetInterfaceDefs.Lead_Type)(type)));
                return ret;
            }
            else
            {
                throw new AxHost.InvalidActiveXStateException("GetFilter", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
        }

        /// <summary>
        /// Takes the color already in its packed OLE form, while GetTraceColor returns a Color;
        /// pass red as 0x000000FF, not a Color.ToArgb value.
        /// </summary>
        public virtual void SetTraceColor(ObroRo.Interop.LifenetInterfaceDefs.Lead_Type type, uint color)
        {
            if ((this.ocx != null))
            {
                this.ocx.SetTraceColor(((ObroRo.Interop.LifenetInterfaceDefs.Lead_Type)(type)), color);
            }
            else
            {
                throw new AxHost.InvalidActiveXStateException("SetTraceColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
        }

        /// <summary>
        /// Converts the control's packed OLE value back to a Color, so a stored 0x000000FF comes
        /// back as red.
        /// </summary>
        public virtual System.Drawing.Color GetTraceColor(ObroRo.Interop.LifenetInterfaceDefs.Lead_Type type)
        {
            if ((this.ocx != null))
            {
                uint ret = default(uint);
                ret = this.ocx.GetTraceColor(((ObroRo.Interop.LifenetInterfaceDefs.Lead_Type)(type)));
                return GetColorFromOleColor(ret);
            }
            else
            {
                throw new AxHost.InvalidActiveXStateException("GetTraceColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
        }

        /// <summary>
        /// AxHost calls this when the control reaches the running state; it links the multicaster
        /// to the control's event interface.
        /// </summary>
        protected override void CreateSink()
        {
            // Create a new instance of our event multicaster class.
            try
            {
                // The multicaster keeps a reference to this wrapper so its callbacks can raise the
                // .NET events. If creating the connection throws, the exception is swallowed,
                // cookie stays null and none of the events will fire.
                this.eventMulticaster = new AxStaticViewCtrlEventMulticaster(this);
                // Hook up the multicaster to the ActiveX control's connection point
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(ObroRo.Interop.LifeNetStaticViewCtrl._DStaticViewerCrtl));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Called by AxHost when the control leaves the running state, undoing the connection made
        /// in CreateSink.
        /// </summary>
        protected override void DetachSink()
        {
            // Disconnect the multicaster from the EventSource
            try
            {
                // If CreateSink failed, cookie is null and this call throws; the catch below
                // absorbs that, so the method never lets an exception escape.
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// AxHost calls this once the COM object exists; the cast obtains the interface every
        /// forwarding member uses.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // If the object does not implement the interface, the cast throws, the exception
                // is swallowed and ocx stays null, so later calls raise
                // InvalidActiveXStateException.
                this.ocx = ((ObroRo.Interop.LifeNetStaticViewCtrl.IStaticViewCtrl)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Internal so only the multicaster in this assembly can trigger it; with no subscribers
        /// the event is skipped silently.
        /// </summary>
        internal void RaiseOnCalibrationRequest(object sender, EventArgs e)
        {
            if ((this.CalibrationRequest != null))
            {
                this.CalibrationRequest(sender, e);
            }
        }

        internal void RaiseOnRButtonUp(object sender, EventArgs e)
        {
            if ((this.RButtonUp != null))
            {
                this.RButtonUp(sender, e);
            }
        }

        internal void RaiseOnLButtonUp(object sender, EventArgs e)
        {
            if ((this.LButtonUp != null))
            {
                this.LButtonUp(sender, e);
            }
        }

        /// <summary>
        /// Passes along the argument object built by the multicaster without changing or inspecting
        /// its values.
        /// </summary>
        internal void RaiseOnKeyDownEvent(object sender, _DStaticViewerCrtl_KeyDownEvent e)
        {
            if ((this.KeyDownEvent != null))
            {
                this.KeyDownEvent(sender, e);
            }
        }
    }


    /// <summary>
    /// Carries the two values of the control's key-down event exactly as the COM call supplied
    /// them, as untyped objects.
    /// </summary>
    public class _DStaticViewerCrtl_KeyDownEvent
    {

        public object vntChar;

        public object vntFlag;

        /// <summary>
        /// The values are stored without conversion, so handlers must check their runtime types
        /// before use.
        /// </summary>
        public _DStaticViewerCrtl_KeyDownEvent(object vntChar, object vntFlag)
        {
            this.vntChar = vntChar;
            this.vntFlag = vntFlag;
        }
    }


    /// <summary>
    /// Handles the managed event sinking for AxStaticViewCtrl.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxStaticViewCtrlEventMulticaster : ObroRo.Interop.LifeNetStaticViewCtrl._DStaticViewerCrtl
    {

        /// <summary>
        /// The wrapper whose events are raised; set once in the constructor and never changed.
        /// </summary>
        private AxStaticViewCtrl parent;

        /// <summary>
        /// ClassInterfaceType.None on this class exposes only the implemented event interface to
        /// COM, which is the interface the connection point expects.
        /// </summary>
        public AxStaticViewCtrlEventMulticaster(AxStaticViewCtrl parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// Each callback creates fresh EventArgs and passes the parent, not the multicaster, as
        /// sender, so handlers see the wrapper control.
        /// </summary>
        public virtual void CalibrationRequest()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnCalibrationRequest(this.parent, e);
        }

        public virtual void RButtonUp()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnRButtonUp(this.parent, e);
        }

        public virtual void LButtonUp()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnLButtonUp(this.parent, e);
        }

        /// <summary>
        /// Packs both raw arguments into the event object before forwarding, so handlers receive
        /// them as the control sent them.
        /// </summary>
        public virtual void KeyDown(object vntChar, object vntFlag)
        {
            _DStaticViewerCrtl_KeyDownEvent e = new _DStaticViewerCrtl_KeyDownEvent(vntChar, vntFlag);
            this.parent.RaiseOnKeyDownEvent(this.parent, e);
        }
    }


    /// <summary>
    /// Handler for _DStaticViewerCrtl_KeyDownEvent events.
    /// </summary>
    /// <param name="sender">Event source.</param>
    /// <param name="e">Event arguemnts.</param>
    public delegate void _DStaticViewerCrtl_KeyDownEventHandler(object sender, _DStaticViewerCrtl_KeyDownEvent e);
}

#pragma warning restore 1591
