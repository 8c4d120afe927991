/*
 * Hosts a COM ActiveX control, identified by a fixed CLSID, inside a Windows Forms AxHost and
 * forwards its properties and methods through the ITwelveLeadViewCtrl interface. AxHost first
 * calls AttachInterfaces, which stores that interface in ocx, and then CreateSink, which connects
 * a multicaster to the control's event interface. When the control fires an event, the multicaster
 * calls one of the internal Raise methods, which invokes the delegates stored by the matching
 * public event. Colours cross the boundary as OLE colour integers and are converted to and from
 * System.Drawing.Color.
 */
namespace AxObroRo.Interop.LifeNetTwelveLeadViewCtrl {
    using System;
    
    
    /// <summary>
    /// DefaultEvent makes LButtonUp the event the designer wires up on double-click, and the CLSID
    /// in ClsidAttribute has to match the string passed to the base constructor.
    /// </summary>
    [System.ComponentModel.DefaultEvent("LButtonUp")]
    [System.Windows.Forms.AxHost.ClsidAttribute("{50714438-1c5c-499f-84ff-9f9728c1c52f}")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxTwelveLeadViewCtrl : System.Windows.Forms.AxHost {
        
        /// <summary>
        /// Stays null until AttachInterfaces casts the created control to this interface; almost
        /// every member checks it before forwarding a call.
        /// </summary>
        private ObroRo.Interop.LifeNetTwelveLeadViewCtrl.ITwelveLeadViewCtrl ocx;
        
        /// <summary>
        /// Receives the control's COM events and routes them back to this instance; CreateSink
        /// builds it.
        /// </summary>
        private AxTwelveLeadViewCtrlEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Holds the event connection made in CreateSink, and DetachSink ends that connection
        /// through it.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        /// Backing delegates for the public events; each is null while no handler is attached,
        /// which the Raise methods check before invoking.
        /// </summary>
        private System.EventHandler onLButtonUpEvent;

		private System.EventHandler onRButtonUpEvent;

		private System.EventHandler onCalibrationRequestEvent;

		private _DTwelveLeadViewEvents_KeyDownEventHandler onKeyDownEventEvent;
		
        /// <summary>
        /// AxHost uses this CLSID string to create the ActiveX control, so it must stay identical
        /// to the ClsidAttribute above.
        /// </summary>
        public AxTwelveLeadViewCtrl() : 
                base("50714438-1c5c-499f-84ff-9f9728c1c52f") {
        }

        /// <summary>
        /// Dispatch id -500 is the stock OLE AutoSize property, surfaced as CtlAutoSize so it does
        /// not collide with Control.AutoSize.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-500)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool CtlAutoSize {
            get {
                // Before the control is attached there is no interface to call, so reads and
                // writes fail with InvalidActiveXStateException rather than a
                // NullReferenceException.
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CtlAutoSize", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoSize;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CtlAutoSize", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AutoSize = value;
            }
        }
        
        /// <summary>
        /// Dispatch id -513 is the stock OLE ForeColor property, which the control stores as an
        /// unsigned OLE colour.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(true)]
        [System.Runtime.InteropServices.DispIdAttribute(-513)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public override System.Drawing.Color ForeColor {
            get {
                // Reads from the control only when it is attached and AxHost reports its
                // properties as valid; otherwise the base Control value is returned, so early or
                // design-time reads do not throw.
                if (((this.ocx != null) 
                            && this.PropsValid())) {
                    return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.ForeColor);
                }
                else {
                    return base.ForeColor;
                }
            }
            set {
                // The base value is set first, so the colour is kept even when the control is not
                // yet attached; it is also pushed to the control once there is one.
                base.ForeColor = value;
                if ((this.ocx != null)) {
                    this.ocx.ForeColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
                }
            }
        }
        
        /// <summary>
        /// Dispatch id -501 is the stock OLE BackColor property; it has the same fallback as
        /// ForeColor.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(true)]
        [System.Runtime.InteropServices.DispIdAttribute(-501)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public override System.Drawing.Color BackColor {
            get {
                if (((this.ocx != null) 
                            && this.PropsValid())) {
                    return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.BackColor);
                }
                else {
                    return base.BackColor;
                }
            }
            set {
                base.BackColor = value;
                if ((this.ocx != null)) {
                    this.ocx.BackColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
                }
            }
        }
        
        /// <summary>
        /// Unlike ForeColor and BackColor, this and the other custom colour properties have no
        /// fallback and throw while the control is unattached.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(100)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color GridColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GridColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // OLE colours are 0x00BBGGRR values, so an OLE value of 0x000000FF converts to a
                // Color with R=255, G=0, B=0.
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.GridColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GridColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.GridColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(101)]
        public virtual ObroRo.Interop.LifenetInterfaceDefs.TwelveLeadType Type {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Type", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Type;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Type", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Type = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(102)]
        public virtual ObroRo.Interop.LifenetInterfaceDefs.TwelveLeadFormat Format {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Format", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Format;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Format", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Format = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(103)]
        public virtual bool ShowName {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowName;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowName = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(104)]
        public virtual bool ShowInterpretations {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowInterpretations", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowInterpretations;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowInterpretations", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowInterpretations = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(105)]
        public virtual bool ShowJustifications {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowJustifications", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowJustifications;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowJustifications", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowJustifications = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(106)]
        public virtual double DateTimeAdjustment {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DateTimeAdjustment", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DateTimeAdjustment;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DateTimeAdjustment", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DateTimeAdjustment = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(107)]
        public virtual float ZoomFactor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ZoomFactor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ZoomFactor;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ZoomFactor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ZoomFactor = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(108)]
        public virtual ObroRo.Interop.LifenetInterfaceDefs.SweepSpeed SweepSpeed {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SweepSpeed", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SweepSpeed;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SweepSpeed", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SweepSpeed = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(109)]
        public virtual bool FineGrid {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FineGrid", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FineGrid;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FineGrid", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FineGrid = value;
            }
        }
        
        /// <summary>
        /// The print colours are separate properties from the screen colours, and PrintOut
        /// presumably uses them, which the control decides.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(121)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color PrintForeColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintForeColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.PrintForeColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintForeColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The Color is converted to an OLE value before the control sees it, so its alpha
                // channel is not carried over.
                this.ocx.PrintForeColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(122)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color PrintBackColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintBackColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.PrintBackColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintBackColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintBackColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(123)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color PrintGridColor {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintGridColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.PrintGridColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintGridColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintGridColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(221)]
        public virtual bool ShowWatermark {
            get {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowWatermark", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowWatermark;
            }
            set {
                if ((this.ocx == null)) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowWatermark", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowWatermark = value;
            }
        }
        
        /// <summary>
        /// Delegate.Combine with a null field simply returns the new handler, and Remove of the
        /// last handler returns null again.
        /// </summary>
        public event System.EventHandler LButtonUp {
            add {
                this.onLButtonUpEvent = ((System.EventHandler)(System.Delegate.Combine(this.onLButtonUpEvent, value)));
            }
            remove {
                this.onLButtonUpEvent = ((System.EventHandler)(System.Delegate.Remove(this.onLButtonUpEvent, value)));
            }
        }

		public event System.EventHandler RButtonUp {
            add {
                this.onRButtonUpEvent = ((System.EventHandler)(System.Delegate.Combine(this.onRButtonUpEvent, value)));
            }
			remove {
                this.onRButtonUpEvent = ((System.EventHandler)(System.Delegate.Remove(this.onRButtonUpEvent, value)));
            }
		}
		
		public event System.EventHandler CalibrationRequest {
            add {
                this.onCalibrationRequestEvent = ((System.EventHandler)(System.Delegate.Combine(this.onCalibrationRequestEvent, value)));
            }
			remove {
                this.onCalibrationRequestEvent = ((System.EventHandler)(System.Delegate.Remove(this.onCalibrationRequestEvent, value)));
            }
		}

		/// <summary>
		/// Carries the control's key-down arguments in a _DTwelveLeadViewEvents_KeyDownEvent; it is
		/// named KeyDownEvent so it stays apart from Control.KeyDown.
		/// </summary>
		public event _DTwelveLeadViewEvents_KeyDownEventHandler KeyDownEvent {
            add {
                this.onKeyDownEventEvent = ((_DTwelveLeadViewEvents_KeyDownEventHandler)(System.Delegate.Combine(this.onKeyDownEventEvent, value)));
            }
			remove {
                this.onKeyDownEventEvent = ((_DTwelveLeadViewEvents_KeyDownEventHandler)(System.Delegate.Remove(this.onKeyDownEventEvent, value)));
            }
		}
		
        public virtual void Copy() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Copy", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Copy();
        }
        
        /// <summary>
        /// The device-context handle and the rectangle edges are passed to the control unchanged,
        /// in the order top, left, bottom, right.
        /// </summary>
        public virtual void PrintOut(int hDC, int top, int left, int bottom, int right) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintOut", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PrintOut(hDC, top, left, bottom, right);
        }

        /// <summary>
        /// Filters are read and written per lead type.
        /// </summary>
        public virtual ObroRo.Interop.LifenetInterfaceDefs.Filter_ID GetFilter(ObroRo.Interop.LifenetInterfaceDefs.Lead_Type type) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetFilter", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ObroRo.Interop.LifenetInterfaceDefs.Filter_ID retVal = this.ocx.GetFilter(type);
            return retVal;
        }
        
        public virtual void SetFilter(ObroRo.Interop.LifenetInterfaceDefs.Lead_Type type, ObroRo.Interop.LifenetInterfaceDefs.Filter_ID newVal) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetFilter", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetFilter(type, newVal);
        }
        
        /// <summary>
        /// Returns a converted Color, while SetTraceColor below takes a raw OLE uint. To round-trip
        /// a value, pass the Color through GetOleColorFromColor or ColorTranslator.ToOle before
        /// calling the setter.
        /// </summary>
        public virtual System.Drawing.Color GetTraceColor(ObroRo.Interop.LifenetInterfaceDefs.Lead_Type type) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetTraceColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint retVal = this.ocx.GetTraceColor(type);
            return  System.Windows.Forms.AxHost.GetColorFromOleColor(retVal);
        }
        
        /// <summary>
        /// newVal goes to the control as-is, so it must already be in 0x00BBGGRR form.
        /// </summary>
        public virtual void SetTraceColor(ObroRo.Interop.LifenetInterfaceDefs.Lead_Type type, uint newVal) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetTraceColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetTraceColor(type, newVal);
        }
        
        /// <summary>
        /// Uses the same conversion as GetTraceColor, applied to the print colour of the given
        /// lead.
        /// </summary>
        public virtual System.Drawing.Color GetPrintTraceColor(ObroRo.Interop.LifenetInterfaceDefs.Lead_Type type) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPrintTraceColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint retVal = this.ocx.GetPrintTraceColor(type);
            return  System.Windows.Forms.AxHost.GetColorFromOleColor(retVal);
        }
        
        public virtual void SetPrintTraceColor(ObroRo.Interop.LifenetInterfaceDefs.Lead_Type type, uint newVal) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetPrintTraceColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetPrintTraceColor(type, newVal);
        }
        
        /// <summary>
        /// Declared virtual rather than override, so it hides Control.Refresh; a call made through
        /// a Control-typed reference runs the base method instead of this forwarder.
        /// </summary>
        public virtual void Refresh() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Refresh", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Refresh();
        }
        
        /// <summary>
        /// The object is handed to the control as-is, and the control decides what types it
        /// accepts.
        /// </summary>
        public virtual void LoadPDO(object obj) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LoadPDO", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LoadPDO(obj);
        }
        
        /// <summary>
        /// AxHost calls this after the control exists. The multicaster is created and advised on
        /// the _DTwelveLeadViewEvents connection point. Any exception is swallowed: the control
        /// still works, but none of the four events will ever fire.
        /// </summary>
        protected override void CreateSink() {
            try {
                this.eventMulticaster = new AxTwelveLeadViewCtrlEventMulticaster(this);
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(ObroRo.Interop.LifeNetTwelveLeadViewCtrl._DTwelveLeadViewEvents));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// AxHost calls this when tearing down the sink. Errors from Disconnect, including a cookie
        /// that was never created, are discarded.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// If GetOcx fails or the control does not implement ITwelveLeadViewCtrl, the exception is
        /// swallowed and ocx stays null, so later calls throw InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((ObroRo.Interop.LifeNetTwelveLeadViewCtrl.ITwelveLeadViewCtrl)(this.GetOcx()));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// The multicaster passes this control as sender, so handlers see the AxHost rather than
        /// the COM object.
        /// </summary>
        internal void RaiseOnLButtonUp(object sender, System.EventArgs e) {
            if ((this.onLButtonUpEvent != null)) {
                this.onLButtonUpEvent(sender, e);
            }
        }

		internal void RaiseOnRButtonUp(object sender, System.EventArgs e) {
            if ((this.onRButtonUpEvent != null)) {
                this.onRButtonUpEvent(sender, e);
            }
        }
		
		internal void RaiseOnCalibrationRequest(object sender, System.EventArgs e) {
            if ((this.onCalibrationRequestEvent != null)) {
                this.onCalibrationRequestEvent(sender, e);
            }
        }

		/// <summary>
		/// e wraps the raw key values exactly as the control sent them.
		/// </summary>
		internal void RaiseOnKeyDownEvent(object sender, _DTwelveLeadViewEvents_KeyDownEvent e) {
            if ((this.onKeyDownEventEvent != null)) {
                this.onKeyDownEventEvent(sender, e);
            }
        }
	}
    
    /// <summary>
    /// Event data for KeyDownEvent. Both fields keep the COM values as plain objects with no
    /// conversion, so handlers must cast or convert them themselves.
    /// </summary>
    public class _DTwelveLeadViewEvents_KeyDownEvent {
        
        public object vntChar;
        
        public object vntFlag;
        
        public _DTwelveLeadViewEvents_KeyDownEvent(object vntChar, object vntFlag) {
            this.vntChar = vntChar;
            this.vntFlag = vntFlag;
        }
    }
    
    /// <summary>
    /// ClassInterfaceType.None means COM sees only the implemented _DTwelveLeadViewEvents
    /// interface, whose methods the connection point calls by name and dispatch id.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxTwelveLeadViewCtrlEventMulticaster : ObroRo.Interop.LifeNetTwelveLeadViewCtrl._DTwelveLeadViewEvents {
        
        private AxTwelveLeadViewCtrl parent;
        
        /// <summary>
        /// The parent reference is the only link back to the control; every event method reaches
        /// its handlers through it.
        /// </summary>
        public AxTwelveLeadViewCtrlEventMulticaster(AxTwelveLeadViewCtrl parent) {
            this.parent = parent;
        }

        /// <summary>
        /// Each event method builds a fresh, empty EventArgs and forwards it to the parent's
        /// matching Raise method.
        /// </summary>
        public virtual void LButtonUp() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnLButtonUp(this.parent, e);
        }

		public virtual void RButtonUp() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnRButtonUp(this.parent, e);
        }
		
		public virtual void CalibrationRequest() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnCalibrationRequest(this.parent, e);
        }

		/// <summary>
		/// Both values are wrapped without inspection, so whatever VARIANT content the control
		/// sends reaches the handler unchanged.
		/// </summary>
		public virtual void KeyDown(object vntChar, object vntFlag) {
            _DTwelveLeadViewEvents_KeyDownEvent e = new _DTwelveLeadViewEvents_KeyDownEvent(vntChar, vntFlag);
            this.parent.RaiseOnKeyDownEvent(this.parent, e);
        }
    }
}
