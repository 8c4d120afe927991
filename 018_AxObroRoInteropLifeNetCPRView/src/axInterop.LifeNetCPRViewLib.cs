/*
 * Hosts a COM ActiveX view control inside Windows Forms by deriving from AxHost and forwarding
 * each property and method to the control's ICPRView interface, cached in ocx. AttachInterfaces
 * fills ocx once the control exists, and every forwarding member except BackColor throws
 * InvalidActiveXStateException while ocx is null. Events come back the other way: CreateSink
 * builds a multicaster that implements the COM event interface and connects it through a
 * ConnectionPointCookie built on ocx. So CreateSink depends on ocx already being set. The COM
 * server then calls the multicaster, which wraps arguments and calls the parent's Raise methods,
 * and those invoke the handler chains stored in the two delegate fields.
 */
#pragma warning disable 1591

namespace AxObroRo.Interop.LifeNetCPRView {
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Drawing;
    using System.Windows.Forms;
    using Object = System.Object;
    
    
    /// <summary>
    ///This class contains the Windows Form control wrapper code that supports the COM based ActiveX control.
    ///</summary>
    [DefaultEvent("OnNavigate")]
    [AxHost.ClsidAttribute("{af1c29b6-5e08-4bb0-b113-5fc47d40e693}")]
    [DesignTimeVisible(true)]
    public class AxCPRViewOneMinute : AxHost {
        /// <summary>
        ///This is a cache of the controls COM interface.
        ///</summary>
        private ObroRo.Interop.LifeNetCPRView.ICPRView  ocx;
        
        /// <summary>
        ///This field is used to cache an instance of the IConnectionPointContainer interface.
        ///</summary>
        private AxCPRViewOneMinuteEventMulticaster  eventMulticaster;
        
        /// <summary>
        ///This field holds a reference to our event cookie object. We need this to detach the event multicaster object from the control since the event source is responsible for managing the connection point.
        ///</summary>
        private ConnectionPointCookie  cookie;
        
        /// <summary>
        /// Handler chain behind the OnNavigate event; null while nobody is subscribed, which
        /// RaiseOnOnNavigate checks before invoking.
        /// </summary>
        private _ICPRViewEvents_OnNavigateEventHandler  onNavigateEvent;
        
        /// <summary>
        /// Handler chain behind the CalibrationRequest event, managed the same lock-free way as
        /// onNavigateEvent and null when empty.
        /// </summary>
        private EventHandler  calibrationRequestEvent;
        
        /// <summary>
        ///Creates a new instance of the AxCPRViewOneMinute class.
        ///</summary>
        public AxCPRViewOneMinute() : 
                base("af1c29b6-5e08-4bb0-b113-5fc47d40e693") {
        }
        
        /// <summary>
        /// Unlike the other properties, BackColor never throws when ocx is null: it keeps a managed
        /// copy in the base class and only syncs with the control when one is attached.
        /// </summary>
        [DispId(-501)]
        [ComAliasName("System.UInt32")]
        [Bindable(BindableSupport.Yes)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor {
            // Reads the live value from the control only when the interface is cached and
            // PropsValid() reports the properties usable, and converts the OLE color into a Color;
            // in every other case it returns the base class value.
            get {
                if ((this.ocx != null)) {
                    if (this.PropsValid()) {
                        return GetColorFromOleColor(this.ocx.BackColor);
                    }
                }
                return base.BackColor;
            }
            // The base value is set first, so a color assigned before the control is attached is
            // still remembered and reported by the getter's fallback path; the converted OLE color
            // is pushed to the control only when ocx exists.
            set {
                base.BackColor = value;
                if ((this.ocx != null)) {
                    this.ocx.BackColor = GetOleColorFromColor(value);
                }
            }
        }
        
        /// <summary>
        /// Same guard as every forwarding member below: a null ocx (control not yet created, or the
        /// interface cast in AttachInterfaces failed) raises InvalidActiveXStateException naming
        /// the member and whether it was a get, set or method call; otherwise the value passes
        /// straight through.
        /// </summary>
        [DispId(21)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DialBoxVisible {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DialBoxVisible", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DialBoxVisible;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DialBoxVisible", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DialBoxVisible = value;
            }
        }
        
        [DispId(22)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool HeaderVisible {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("HeaderVisible", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.HeaderVisible;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("HeaderVisible", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.HeaderVisible = value;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(1)]
        public virtual bool StatisticsTableCommentsVisible {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("StatisticsTableCommentsVisible", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.StatisticsTableCommentsVisible;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("StatisticsTableCommentsVisible", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.StatisticsTableCommentsVisible = value;
            }
        }
        
        /// <summary>
        /// Read-only here: only a getter is exposed, so the value can be observed but not assigned
        /// through this wrapper.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(25)]
        public virtual float QuikViewVertPosition {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("QuikViewVertPosition", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.QuikViewVertPosition;
            }
        }
        
        [DispId(3)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.DateTime CustomInitialRhythmDate {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CustomInitialRhythmDate", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CustomInitialRhythmDate;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CustomInitialRhythmDate", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CustomInitialRhythmDate = value;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(4)]
        public virtual string InitialRhythmLabel {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("InitialRhythmLabel", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.InitialRhythmLabel;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("InitialRhythmLabel", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.InitialRhythmLabel = value;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(5)]
        public virtual System.DateTime ReportDate {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ReportDate", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ReportDate;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ReportDate", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ReportDate = value;
            }
        }
        
        [DispId(12)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool PowerOnSuppressed {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PowerOnSuppressed", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PowerOnSuppressed;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PowerOnSuppressed", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PowerOnSuppressed = value;
            }
        }
        
        /// <summary>
        /// The enum value is passed to and from the control unchanged; no range check happens on
        /// this side.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(66)]
        public virtual ObroRo.Interop.LifenetInterfaceDefs.CPRReportViewMode ReportMode {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ReportMode", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ReportMode;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ReportMode", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ReportMode = value;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(69)]
        public virtual int MaxCommentLinesCount {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("MaxCommentLinesCount", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MaxCommentLinesCount;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("MaxCommentLinesCount", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MaxCommentLinesCount = value;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(70)]
        public virtual bool ReadOnly {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ReadOnly", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ReadOnly;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ReadOnly", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ReadOnly = value;
            }
        }
        
        /// <summary>
        /// Read-only flag reported by the control; there is no setter, so it cannot be reset from
        /// managed code through this property.
        /// </summary>
        [DispId(71)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool DataChanged {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DataChanged", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DataChanged;
            }
        }
        
        [DispId(73)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ObroRo.Interop.LifenetInterfaceDefs.ETCO2_UNITS EtCO2Units {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("EtCO2Units", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.EtCO2Units;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("EtCO2Units", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.EtCO2Units = value;
            }
        }
        
        [DispId(74)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool TrendVisible {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("TrendVisible", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.TrendVisible;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("TrendVisible", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.TrendVisible = value;
            }
        }
        
        [DispId(78)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsPrintingMode {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("IsPrintingMode", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IsPrintingMode;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("IsPrintingMode", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.IsPrintingMode = value;
            }
        }
        
        /// <summary>
        /// Read-only result reported by the control, returned as the enum type declared on the
        /// interface.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(79)]
        public virtual ObroRo.CodeStatDataModel.Entities.Enumerations.CPRAlgorithmResult CPRAlgorithmResult {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CPRAlgorithmResult", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CPRAlgorithmResult;
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(82)]
        public virtual float PrintCalibrationFactor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintCalibrationFactor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintCalibrationFactor;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintCalibrationFactor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintCalibrationFactor = value;
            }
        }
        
        /// <summary>
        /// Custom add/remove accessors keep the handler chain consistent without a lock when
        /// several threads subscribe at once.
        /// </summary>
        public event _ICPRViewEvents_OnNavigateEventHandler OnNavigate {
            add {
                // Snapshot of the current chain; the loop below retries until the field is swapped
                // from exactly this snapshot.
                _ICPRViewEvents_OnNavigateEventHandler oldEvent = this.onNavigateEvent;
                _ICPRViewEvents_OnNavigateEventHandler newEvent;
                do {
                    newEvent = oldEvent;
                    _ICPRViewEvents_OnNavigateEventHandler newValue = ((_ICPRViewEvents_OnNavigateEventHandler)(System.Delegate.Combine(newEvent, value)));
                    // CompareExchange stores newValue only if the field still equals newEvent and
                    // returns what it found; if another thread changed the field meanwhile, the
                    // returned chain differs and the loop combines again on top of it. Example:
                    // threads adding A and B both start from null; A wins, B's exchange returns A,
                    // and B retries, producing A+B.
                    oldEvent = System.Threading.Interlocked.CompareExchange(ref this.onNavigateEvent, newValue, newEvent);
                }
                while ((oldEvent != newEvent));
            }
            // Removal uses the same retry loop as add, so a concurrent add is never lost by a
            // remove that started from an older chain.
            remove {
                _ICPRViewEvents_OnNavigateEventHandler oldEvent = this.onNavigateEvent;
                _ICPRViewEvents_OnNavigateEventHandler newEvent;
                do {
                    newEvent = oldEvent;
                    // Delegate.Remove drops the last occurrence of value; if value is not in the
                    // chain the chain is unchanged, and removing the only handler yields null.
                    _ICPRViewEvents_OnNavigateEventHandler removeHandler = ((_ICPRViewEvents_OnNavigateEventHandler)(System.Delegate.Remove(newEvent, value)));
                    oldEvent = System.Threading.Interlocked.CompareExchange(ref this.onNavigateEvent, removeHandler, newEvent);
                }
                while ((oldEvent != newEvent));
            }
        }
        
        /// <summary>
        /// Same lock-free subscribe/unsubscribe pattern as OnNavigate, applied to the
        /// calibrationRequestEvent field.
        /// </summary>
        public event System.EventHandler CalibrationRequest {
            add {
                System.EventHandler oldEvent = this.calibrationRequestEvent;
                System.EventHandler newEvent;
                do {
                    newEvent = oldEvent;
                    System.EventHandler newValue = ((System.EventHandler)(System.Delegate.Combine(newEvent, value)));
                    oldEvent = System.Threading.Interlocked.CompareExchange(ref this.calibrationRequestEvent, newValue, newEvent);
                }
                while ((oldEvent != newEvent));
            }
            remove {
                System.EventHandler oldEvent = this.calibrationRequestEvent;
                System.EventHandler newEvent;
                do {
                    newEvent = oldEvent;
                    System.EventHandler removeHandler = ((System.EventHandler)(System.Delegate.Remove(newEvent, value)));
                    oldEvent = System.Threading.Interlocked.CompareExchange(ref this.calibrationRequestEvent, removeHandler, newEvent);
                }
                while ((oldEvent != newEvent));
            }
        }
        
        /// <summary>
        /// Each of the methods below follows the same shape: check ocx, then delegate the call to
        /// the control and return its result unchanged.
        /// </summary>
        public virtual void Clear() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Clear", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Clear();
        }
        
        public virtual void Validate() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Validate", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Validate();
        }
        
        /// <summary>
        /// This declaration hides Control.SuspendLayout rather than overriding it, so callers
        /// holding this type reach the control's method while callers holding a plain Control
        /// reference get the Windows Forms layout suspension instead.
        /// </summary>
        public virtual void SuspendLayout() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SuspendLayout", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SuspendLayout();
        }
        
        /// <summary>
        /// Hides Control.ResumeLayout in the same way as SuspendLayout, so which implementation
        /// runs depends on the static type of the reference used to call it.
        /// </summary>
        public virtual void ResumeLayout() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("ResumeLayout", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ResumeLayout();
        }
        
        /// <summary>
        /// The report object is handed to the control as is; null handling is left to the control.
        /// </summary>
        public virtual void LoadReport(ObroRo.CodeStatDataModel.Entities.Abstract.IReportEntity pReport) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("LoadReport", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LoadReport(pReport);
        }
        
        /// <summary>
        /// The device context is passed as an int handle together with the target rectangle; the
        /// control's integer result is returned to the caller without change.
        /// </summary>
        public virtual int PrintOut(int hDC, ObroRo.Interop.LifenetInterfaceDefs.CPRPrintMode mode, int left, int top, int right, int bottom) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("PrintOut", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int pageCount = this.ocx.PrintOut(hDC, mode, left, top, right, bottom);
            return pageCount;
        }
        
        public virtual void Copy() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Copy", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Copy();
        }
        
        /// <summary>
        /// Declared virtual without override, so it starts a new slot that hides Control.Refresh:
        /// calls through a Control or AxHost reference run the Windows Forms refresh, not the
        /// control's.
        /// </summary>
        public virtual void Refresh() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Refresh", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Refresh();
        }
        
        /// <summary>
        /// Draws only the header portion into the given device context and rectangle; unlike
        /// PrintOut it returns nothing.
        /// </summary>
        public virtual void PrintOutHeader(int hDC, int left, int top, int right, int bottom) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("PrintOutHeader", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PrintOutHeader(hDC, left, top, right, bottom);
        }
        
        /// <summary>
        /// The value is typed object and is marshalled according to the interface declaration, so
        /// its accepted runtime type depends on the item type passed with it.
        /// </summary>
        public virtual void SetSummaryMeasurementsValue(ObroRo.Interop.LifenetInterfaceDefs.SummaryMeasurementsItemType type, object value) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetSummaryMeasurementsValue", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSummaryMeasurementsValue(type, value);
        }
        
        public virtual void SetSummaryMeasurementsVisibility(ObroRo.Interop.LifenetInterfaceDefs.SummaryMeasurementsItemType type, bool visibility) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetSummaryMeasurementsVisibility", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSummaryMeasurementsVisibility(type, visibility);
        }
        
        public virtual void SetSummaryMeasurementsCustomItemLabel(string label) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetSummaryMeasurementsCustomItemLabel", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSummaryMeasurementsCustomItemLabel(label);
        }
        
        /// <summary>
        ///Create the event multicaster and connect it to the server\'s connection point.
        ///</summary>
        protected override void CreateSink() {
            // The multicaster must exist before the cookie, because the ConnectionPointCookie
            // constructor registers that object as the sink on the control's connection point for
            // the event interface.
            try  {
                this.eventMulticaster = new AxCPRViewOneMinuteEventMulticaster(this);
                // If ocx is null or the control does not expose the connection point, construction
                // throws, the exception is discarded below, cookie stays null, and neither managed
                // event is ever raised.
                this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(ObroRo.Interop.LifeNetCPRView._ICPRViewEvents));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        ///Disconnect the event multicaster from the server\'s connection point.
        ///</summary>
        protected override void DetachSink() {
            // If CreateSink never produced a cookie, Disconnect here throws on the null reference
            // and the catch turns detaching into a no-op.
            try  {
                this.cookie.Disconnect();
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        ///This method is called after the ActiveX control is first created.
        ///</summary>
        protected override void AttachInterfaces() {
            // GetOcx returns the hosted COM object; casting it to ICPRView can throw if the
            // interface is not supported, in which case the exception is discarded, ocx stays null
            // and every forwarding member throws InvalidActiveXStateException while BackColor
            // falls back to the base value.
            try  {
                this.ocx = ((ObroRo.Interop.LifeNetCPRView.ICPRView)(this.GetOcx()));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Called by the multicaster when the control fires its navigate event; invokes all
        /// subscribed handlers synchronously in subscription order, with the sender the multicaster
        /// chose.
        /// </summary>
        internal void RaiseOnOnNavigate(object sender, _ICPRViewEvents_OnNavigateEvent e) {
            if ((this.onNavigateEvent != null)) {
                this.onNavigateEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Entry point the multicaster uses for the calibration event; does nothing when no handler
        /// is subscribed.
        /// </summary>
        internal void RaiseOnCalibrationRequest(object sender, System.EventArgs e) {
            if ((this.calibrationRequestEvent != null)) {
                this.calibrationRequestEvent(sender, e);
            }
        }
    }
    
    /// <summary>
    ///This class provides a managed event implementation for the COM based ActiveX control.
    ///</summary>
    public class _ICPRViewEvents_OnNavigateEvent {
        
        /// <summary>
        /// Date value delivered by the control with the navigate event, exposed as a public field
        /// rather than a property.
        /// </summary>
        public System.DateTime  deviceDate;
        
        public _ICPRViewEvents_OnNavigateEvent(System.DateTime deviceDate) {
            this.deviceDate = deviceDate;
        }
    }
    
    /// <summary>
    /// Handler signature for OnNavigate: the sender is the Windows Forms wrapper and the argument
    /// carries the date from the event.
    /// </summary>
    public delegate void _ICPRViewEvents_OnNavigateEventHandler(object sender, _ICPRViewEvents_OnNavigateEvent e);
    
    /// <summary>
    ///This class implements the managed event multicaster signatures for the COM based ActiveX control.
    ///</summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class AxCPRViewOneMinuteEventMulticaster : ObroRo.Interop.LifeNetCPRView._ICPRViewEvents {
        
        /// <summary>
        ///The instance of the class that aggregates this implementation.
        ///</summary>
        private AxCPRViewOneMinute parent;
        
        /// <summary>
        ///Constructs a new instance of the EventMulticaster class.
        ///</summary>
        public AxCPRViewOneMinuteEventMulticaster(AxCPRViewOneMinute parent) {
            // Back-reference used to route every incoming COM event to the owning control's Raise
            // methods.
            this.parent = parent;
        }
        
        /// <summary>
        /// Invoked by the COM server through the connection point; the date is wrapped in an event
        /// object and raised with the parent as sender, so handlers see the Windows Forms control
        /// rather than this multicaster.
        /// </summary>
        public virtual void OnNavigate(System.DateTime deviceDate) {
            _ICPRViewEvents_OnNavigateEvent e = new _ICPRViewEvents_OnNavigateEvent(deviceDate);
            this.parent.RaiseOnOnNavigate(this.parent, e);
        }
        
        /// <summary>
        /// The COM event has no arguments, so a new empty EventArgs is created for each call and
        /// the parent is passed as sender.
        /// </summary>
        public virtual void CalibrationRequest() {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnCalibrationRequest(this.parent, e);
        }
    }
}
#pragma warning restore 1591
