/*
 * Hosts an ActiveX viewer control inside Windows Forms by deriving from AxHost and forwarding
 * typed properties, methods and events to it. AxHost creates the COM object from the class id and
 * then calls AttachInterfaces, which stores the control's IContViewerCtl interface in ocx. It then
 * calls CreateSink, which connects an event multicaster to the control's _DContViewerCtl
 * connection point. Every property and method below reads or writes through ocx, so none of them
 * work until that attach step has succeeded. Colors cross the boundary as OLE color integers and
 * are converted to and from System.Drawing.Color. The public events are raised only through the
 * internal RaiseOn methods at the end of the class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using ObroRo.Interop.LifeNetContViewCtrl;
using ObroRo.Interop.LifeNetViewerConfig;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;

namespace AxObroRo.Interop.LifeNetContViewCtrl
{
    /// <summary>
    /// The class id here must match the string passed to the base constructor below. AxHost creates
    /// the COM object from that string, and designers and other tools read the attribute, so
    /// changing only one of them leaves the two disagreeing about which control is hosted.
    /// </summary>
    [AxHost.ClsidAttribute("{77a20271-d281-4db3-9d30-2690933548d4}")]
    [DesignTimeVisible(true)]
    public class AxContViewerCtrl : AxHost
    {
        /// <summary>
        /// Typed interface to the hosted control. It stays null until AttachInterfaces succeeds,
        /// and every forwarding member checks it before use.
        /// </summary>
        private IContViewerCtl ocx = null;
        /// <summary>
        /// Sink object that is handed to the control's connection point in CreateSink. It is built
        /// with a reference to this wrapper.
        /// </summary>
        private AxContViewerCtrlEventMulticaster eventMulticaster = null;
        /// <summary>
        /// Connection between the control's event interface and eventMulticaster. DetachSink uses
        /// it to disconnect, and it stays null if CreateSink failed.
        /// </summary>
        private ConnectionPointCookie cookie = null;

        /// <summary>
        /// AxHost uses this class id to instantiate the control when the handle is created, not at
        /// construction time, so ocx is still null when this constructor returns.
        /// </summary>
        public AxContViewerCtrl() : base("77a20271-d281-4db3-9d30-2690933548d4") { }

        /// <summary>
        /// Maps to the standard stock background-color dispatch id. The control holds the color as
        /// an OLE color integer, so the getter and setter convert in each direction.
        /// </summary>
        [DispId(-501)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ComAliasName("System.UInt32")]
        override public Color BackColor {
			get {
				// PropsValid is AxHost's check that the control's properties can be read at this
				// point. Before that, or with no control attached, the getter falls back to the
				// base Control value instead of throwing.
				if ((ocx != null) && PropsValid()) {
					return GetColorFromOleColor((uint)ocx.BackColor);
				}
				return base.BackColor;
			}
			set {
				// The base value is stored first so the color survives while ocx is null, and the
				// getter can return it. Once a control is attached, the same value is also pushed
				// to it as an OLE color.
				base.BackColor = value;
				if (ocx != null) {
					ocx.BackColor = GetOleColorFromColor(value);
				}
			}
        }

        /// <summary>
        /// Same pattern as BackColor, on the stock foreground-color dispatch id: it falls back to
        /// the base value when the control is missing and writes both places on set.
        /// </summary>
        [DispId(-513)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ComAliasName("System.UInt32")]
        override public Color ForeColor {
			get {
				if ((ocx != null) && PropsValid()) {
					return GetColorFromOleColor((uint)ocx.ForeColor);
				}
				return base.ForeColor;
			}
			set {
				base.ForeColor = value;
				if (ocx != null) {
					ocx.ForeColor = GetOleColorFromColor(value);
				}
			}
        }

        /// <summary>
        /// Like the other forwarding members below, both accessors throw
        /// InvalidActiveXStateException when no control is attached, rather than returning a
        /// default. Hidden serialization keeps the designer from writing this value into generated
        /// setup code, so it has to be set at runtime after the control exists.
        /// </summary>
        [DispId(1)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Int16 NumberOfGrids {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("NumberOfGrids", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.NumberOfGrids;
            }

            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("NumberOfGrids", AxHost.ActiveXInvokeKind.PropertySet);
                }

                ocx.NumberOfGrids = value;
            }
        }

        /// <summary>
        /// The Gain value is passed to and from the control as the interop type, with no
        /// translation or range checking in this wrapper.
        /// </summary>
        [DispId(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Gain Gain {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("Gain", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.Gain;
            }

            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("Gain", AxHost.ActiveXInvokeKind.PropertySet);
                }

                ocx.Gain = value;
            }
        }

        [DispId(3)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual SweepSpeed SweepSpeed {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("SweepSpeed", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.SweepSpeed;
            }

            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("SweepSpeed", AxHost.ActiveXInvokeKind.PropertySet);
                }

                ocx.SweepSpeed = value;
            }
        }

        /// <summary>
        /// Read-only, like StartDate below. The DateTime values come straight from the control.
        /// </summary>
        [DispId(8)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual DateTime EndDate {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("EndDate", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.EndDate;
            }
        }

        [DispId(9)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual DateTime StartDate {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("StartDate", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.StartDate;
            }
        }

        /// <summary>
        /// Read-only flag taken directly from the control. This wrapper does not consult it before
        /// Play is called.
        /// </summary>
        [DispId(13)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool CanPlay {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("CanPlay", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.CanPlay;
            }
        }

        [DispId(17)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ViewMode ViewMode {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ViewMode", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.ViewMode;
            }

            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ViewMode", AxHost.ActiveXInvokeKind.PropertySet);
                }

                ocx.ViewMode = value;
            }
        }

        /// <summary>
        /// Read-write flag that is forwarded directly to the control. Play and Stop further down
        /// are separate calls from this property.
        /// </summary>
        [DispId(19)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool Pause {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("Pause", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.Pause;
            }

            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("Pause", AxHost.ActiveXInvokeKind.PropertySet);
                }

                ocx.Pause = value;
            }
        }

        /// <summary>
        /// The value is forwarded unchecked, so any range limit is up to the control itself.
        /// </summary>
        [DispId(20)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual Int32 Volume {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("Volume", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.Volume;
            }

            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("Volume", AxHost.ActiveXInvokeKind.PropertySet);
                }

                ocx.Volume = value;
            }
        }

        /// <summary>
        /// Unlike BackColor, this property has no base fallback and throws when no control is
        /// attached. The getter converts the control's OLE integer to a Color, so for example
        /// 0x000000FF (red in the low byte) comes back as pure red.
        /// </summary>
        [DispId(23)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ComAliasName("System.UInt32")]
        public virtual Color GridColor {
			get {
				if (ocx == null) {
					throw new AxHost.InvalidActiveXStateException("GridColor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return GetColorFromOleColor((uint)ocx.GridColor);
			}
			set {
				if (ocx == null) {
					throw new AxHost.InvalidActiveXStateException("GridColor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				// The cast back to uint works because AxHost's conversion helper returns a uint.
				// Boxing the value to object first does not change the number passed on.
				object p = GetOleColorFromColor(value);
				ocx.GridColor = (uint)p;
			}
        }

        /// <summary>
        /// The unit selections here and in BPUnits and TemperatureUnits are forwarded as interop
        /// enum values. AutoScaleMultilead takes its own unit arguments rather than reading these
        /// properties in this wrapper.
        /// </summary>
        [DispId(24)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ETCO2_UNITS EtCO2Units {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("EtCO2Units", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.EtCO2Units;
            }

            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("EtCO2Units", AxHost.ActiveXInvokeKind.PropertySet);
                }

                ocx.EtCO2Units = value;
            }
        }

        [DispId(25)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual BP_UNITS BPUnits {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("BPUnits", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.BPUnits;
            }

            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("BPUnits", AxHost.ActiveXInvokeKind.PropertySet);
                }

                ocx.BPUnits = value;
            }
        }

        [DispId(27)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShowCPR {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ShowCPR", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.ShowCPR;
            }

            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ShowCPR", AxHost.ActiveXInvokeKind.PropertySet);
                }

                ocx.ShowCPR = value;
            }
        }

        [DispId(31)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ImpedanceView ImpedanceView {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ImpedanceView", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.ImpedanceView;
            }

            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ImpedanceView", AxHost.ActiveXInvokeKind.PropertySet);
                }

                ocx.ImpedanceView = value;
            }
        }

        [DispId(32)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual CPREventsMode CPREventsMode {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("CPREventsMode", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.CPREventsMode;
            }

            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("CPREventsMode", AxHost.ActiveXInvokeKind.PropertySet);
                }

                ocx.CPREventsMode = value;
            }
        }

        /// <summary>
        /// Hidden from the property grid as well as from serialization. It is read-only here;
        /// AnimationStateChanged is the event a caller can subscribe to in order to learn that this
        /// state changed.
        /// </summary>
        [DispId(34)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual AnimationState AnimationState {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("AnimationState", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.AnimationState;
            }
        }

        [DispId(37)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShowWatermark {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ShowWatermark", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.ShowWatermark;
            }

            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ShowWatermark", AxHost.ActiveXInvokeKind.PropertySet);
                }

                ocx.ShowWatermark = value;
            }
        }

        [DispId(49)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TEMPERATURE_UNITS TemperatureUnits {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("TemperatureUnits", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.TemperatureUnits;
            }

            set {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("TemperatureUnits", AxHost.ActiveXInvokeKind.PropertySet);
                }

                ocx.TemperatureUnits = value;
            }
        }

        /// <summary>
        /// Read-only in this wrapper, like Position and the two viewport members below.
        /// ResetPausePosition is a separate method call.
        /// </summary>
        [DispId(53)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual DateTime PausePosition {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("PausePosition", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.PausePosition;
            }
        }

        [DispId(58)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual DateTime Position {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("Position", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.Position;
            }
        }

        [DispId(61)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual DateTime ViewportStartPosition {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ViewportStartPosition", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.ViewportStartPosition;
            }
        }

        /// <summary>
        /// The control returns a double, so the width can be fractional. The value is returned
        /// without conversion.
        /// </summary>
        [DispId(62)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual double ViewportWidthInDays {
            get {
                if (ocx == null) {
                    throw new AxHost.InvalidActiveXStateException("ViewportWidthInDays", AxHost.ActiveXInvokeKind.PropertyGet);
                }

                return ocx.ViewportWidthInDays;
            }
        }

        /// <summary>
        /// These are plain field-like events. They fire only when code calls the matching internal
        /// RaiseOn method, and with no handlers attached those calls do nothing.
        /// </summary>
        public event _DContViewerCtl_NewPositionEventHandler NewPosition;
        public event EventHandler CalibrationRequest;
        public event EventHandler RButtonUp;
        public event EventHandler AnimationStateChanged;
        public event _DContViewerCtl_OnLButtonClickEventHandler OnLButtonClick;
        public event _DContViewerCtl_OnRButtonClickEventHandler OnRButtonClick;
        public event EventHandler CursorUpdatingRequested;
        public event EventHandler PausePositionChanged;
        public event EventHandler ViewportChanged;
        public event EventHandler OnLButtonDown;
        public event EventHandler OnLButtonUp;

        /// <summary>
        /// Channels are addressed by RegionId. IsChannelVisible, GetChannelPosition and
        /// SetChannelPosition use the same key.
        /// </summary>
        public virtual void ShowChannel(RegionId regionId, bool bVisible)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ShowChannel", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.ShowChannel(regionId, bVisible);
        }

        public virtual bool IsChannelVisible(RegionId regionId)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("IsChannelVisible", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            bool ret = ocx.IsChannelVisible(regionId);
            return ret;
        }

        public virtual IContinuousWaveformInfo GetWaveformInfo()
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("GetWaveformInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            IContinuousWaveformInfo ret = ocx.GetWaveformInfo();
            return ret;
        }

        /// <summary>
        /// The four out values are filled in by the control. When ocx is null the exception is
        /// thrown before they are assigned, so callers get no partial results.
        /// </summary>
        public virtual void HitTestEx(out DateTime pDate, out PointerState pState, out object pParam1, out object pParam2)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("HitTestEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.HitTestEx(out pDate, out pState, out pParam1, out pParam2);
        }

        public virtual void AutoLayoutChannels()
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("AutoLayoutChannels", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.AutoLayoutChannels();
        }

        public virtual float GetChannelPosition(RegionId regionId)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("GetChannelPosition", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            // The control's return value is cast to float before it is returned, which keeps this
            // signature symmetrical with SetChannelPosition's float argument.
            float ret = (float)ocx.GetChannelPosition(regionId);
            return ret;
        }

        public virtual void SetChannelPosition(RegionId regionId, float fPosition)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetChannelPosition", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.SetChannelPosition(regionId, fPosition);
        }

        public virtual void SetDeviceEventEdit(Int32 deviceEventID, Int32 caseEventID)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetDeviceEventEdit", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.SetDeviceEventEdit(deviceEventID, caseEventID);
        }

        public virtual void AutoScaleMultilead(BP_UNITS eBPUnits, ETCO2_UNITS eCO2Units)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("AutoScaleMultilead", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.AutoScaleMultilead(eBPUnits, eCO2Units);
        }

        /// <summary>
        /// The integer result from the control is returned unchanged. This wrapper gives it no
        /// meaning and does not check it.
        /// </summary>
        public virtual Int32 PrintIntervalToMetafile(DateTime startDateTime, DateTime endDateTime, Int32 width, Int32 gridHeight)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("PrintIntervalToMetafile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            Int32 ret = ocx.PrintIntervalToMetafile(startDateTime, endDateTime, width, gridHeight);
            return ret;
        }

        public virtual void ResetPausePosition()
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ResetPausePosition", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.ResetPausePosition();
        }

        public virtual void SetDeviceEventDisabled(Int32 lDeviceEventID, bool bDisable)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetDeviceEventDisabled", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.SetDeviceEventDisabled(lDeviceEventID, bDisable);
        }

        public virtual Int32 PrintToMetafile(PrintMode mode)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("PrintToMetafile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            Int32 ret = ocx.PrintToMetafile(mode);
            return ret;
        }

        /// <summary>
        /// The height is passed by reference, so any value the control writes back reaches the
        /// caller's variable. The renderer is passed as an untyped object, and the control decides
        /// what it accepts.
        /// </summary>
        public virtual Int32 PrintOutOnIGraphics(object pIRenderer, PrintMode mode, DateTime startDate, DateTime endDate, Int32 left, Int32 top, Int32 right, ref Int32 height, Int16 gridsPerPage)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("PrintOutOnIGraphics", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            Int32 ret = ocx.PrintOutOnIGraphics(pIRenderer, mode, startDate, endDate, left, top, right, ref height, gridsPerPage);
            return ret;
        }

        public virtual void SetCursor(CursorId newVal)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetCursor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.SetCursor(newVal);
        }

        public virtual void SetEventActivityFlag(Int32 caseEventID, bool bActivity)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetEventActivityFlag", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.SetEventActivityFlag(caseEventID, bActivity);
        }

        /// <summary>
        /// GetDateTimeAdjustment and SetDateTimeAdjustment take an Int64 key and a double that are
        /// passed through unchanged. The getter casts the control's result to double.
        /// </summary>
        public virtual double GetDateTimeAdjustment(Int64 dprKey)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("GetDateTimeAdjustment", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            double ret = (double)ocx.GetDateTimeAdjustment(dprKey);
            return ret;
        }

        public virtual void SetDateTimeAdjustment(Int64 dprRuntimeId, double dateTime)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetDateTimeAdjustment", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.SetDateTimeAdjustment(dprRuntimeId, dateTime);
        }

        public virtual void ResetCalibration()
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("ResetCalibration", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.ResetCalibration();
        }

        public virtual void SaveAsSummary(object pEpisode)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SaveAsSummary", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.SaveAsSummary(pEpisode);
        }

        /// <summary>
        /// DetachPDOs takes no key, while AttachPDO further down attaches one episode per call,
        /// identified by its runtime id, status and filter id.
        /// </summary>
        public virtual void DetachPDOs()
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("DetachPDOs", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.DetachPDOs();
        }

        /// <summary>
        /// The color is taken as a raw OLE color integer, not a Color, so callers must convert it
        /// themselves. For example, red is passed as 0x000000FF. The getter below does convert back
        /// to Color.
        /// </summary>
        public virtual void SetTraceColor(Lead_Type type, uint color)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetTraceColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.SetTraceColor(type, color);
        }

        /// <summary>
        /// GetColorFromOleColor turns the control's OLE integer into a Color, so a value written as
        /// 0x000000FF reads back as red.
        /// </summary>
        public virtual Color GetTraceColor(Lead_Type type)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("GetTraceColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            uint ret = ocx.GetTraceColor(type);
            return GetColorFromOleColor(ret);
        }

        public virtual void AddAnnotation2(Int32 eventID, String eventText, DateTime dateTime, bool saveWaveform, Int32 annotationEventType)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("AddAnnotation2", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.AddAnnotation2(eventID, eventText, dateTime, saveWaveform, annotationEventType);
        }

        public virtual bool IsImpedanceViewSupported(ImpedanceView zview)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("IsImpedanceViewSupported", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            bool ret = ocx.IsImpedanceViewSupported(zview);
            return ret;
        }

        /// <summary>
        /// The control exposes an indexed property keyed by annotation event type. C# has no named
        /// indexed properties, so it appears here as a pair of get and set methods taking the
        /// index.
        /// </summary>
        public virtual bool get_HighlightAnnotation(Int32 annotationEventType)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("get_HighlightAnnotation", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            bool ret = ocx.get_HighlightAnnotation(annotationEventType);
            return ret;
        }

        /// <summary>
        /// The setter half of the indexed property. The index comes first and the new value second,
        /// matching how the control is called.
        /// </summary>
        public virtual void set_HighlightAnnotation(Int32 annotationEventType, bool pVal)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("set_HighlightAnnotation", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.set_HighlightAnnotation(annotationEventType, pVal);
        }

        public virtual void AttachPDO(object pEpisode, Int64 dprRuntimeId, PDOStatus status, string filterID)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("AttachPDO", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.AttachPDO(pEpisode, dprRuntimeId, status, filterID);
        }

        /// <summary>
        /// Trace width is set and read per Lead_Type, like the trace colors above, and the integer
        /// is forwarded without range checking.
        /// </summary>
        public virtual void SetTraceWidth(Lead_Type type, Int32 width)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetTraceWidth", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.SetTraceWidth(type, width);
        }

        public virtual Int32 GetTraceWidth(Lead_Type type)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("GetTraceWidth", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            Int32 ret = ocx.GetTraceWidth(type);
            return ret;
        }

        /// <summary>
        /// The setter takes a whole IScaleInfo object, while the getter below selects by lead type.
        /// The object passed in identifies its own lead type, so the setter has no lead type
        /// argument.
        /// </summary>
        public virtual void SetLeadTypeScale(IScaleInfo pScaleInfo)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("SetLeadTypeScale", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.SetLeadTypeScale(pScaleInfo);
        }

        public virtual IScaleInfo GetLeadTypeScale(Lead_Type leadType)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("GetLeadTypeScale", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            IScaleInfo ret = ocx.GetLeadTypeScale(leadType);
            return ret;
        }

        /// <summary>
        /// The device context and the page rectangle are passed to the control as integers. The
        /// argument order is left, top, bottom, right, which differs from the usual left, top,
        /// right, bottom.
        /// </summary>
        public virtual Int32 PrintOut(Int32 hDC, PrintMode mode, Int32 left, Int32 top, Int32 bottom, Int32 right, Int16 gridsPerPage)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("PrintOut", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            Int32 ret = ocx.PrintOut(hDC, mode, left, top, bottom, right, gridsPerPage);
            return ret;
        }

        /// <summary>
        /// The boolean result from the control is returned as-is. This wrapper does not read
        /// ViewportChanged or any other state before or after the call.
        /// </summary>
        public virtual bool DisplayScroll(ScrollCommand nScrollCmd)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("DisplayScroll", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            bool ret = ocx.DisplayScroll(nScrollCmd);
            return ret;
        }

        /// <summary>
        /// Returns the control's own success flag, which callers can check before reading Position
        /// or the viewport properties.
        /// </summary>
        public virtual bool MoveToDate(DateTime datePos)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("MoveToDate", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            bool ret = ocx.MoveToDate(datePos);
            return ret;
        }

        /// <summary>
        /// Returns the control's boolean result without checking CanPlay. Stop returns nothing.
        /// </summary>
        public virtual bool Play()
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("Play", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            bool ret = ocx.Play();
            return ret;
        }

        public virtual void Stop()
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("Stop", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.Stop();
        }

        /// <summary>
        /// AddAnnotation2 further up takes one extra annotation event type argument and calls a
        /// separate method on the control. This wrapper does not map one onto the other.
        /// </summary>
        public virtual void AddAnnotation(Int32 eventID, String eventText, DateTime dateTime, bool saveWaveform)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("AddAnnotation", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.AddAnnotation(eventID, eventText, dateTime, saveWaveform);
        }

        public virtual void Copy()
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("Copy", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.Copy();
        }

        public virtual void DeleteAnnotation(Int32 eventID)
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("DeleteAnnotation", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.DeleteAnnotation(eventID);
        }

        /// <summary>
        /// This method has the same signature as Control.Refresh and does not override it, so it
        /// hides that method. Calls made through an AxContViewerCtrl reference reach the control
        /// and throw when none is attached, while calls through a Control reference run the base
        /// Windows Forms refresh.
        /// </summary>
        public virtual void Refresh()
        {
            if (ocx == null) {
                throw new AxHost.InvalidActiveXStateException("Refresh", AxHost.ActiveXInvokeKind.MethodInvoke);
            }

            ocx.Refresh();
        }

        /// <summary>
        /// AxHost calls this after AttachInterfaces, so ocx has to be set by then for the
        /// connection point lookup to find the control.
        /// </summary>
        protected override void CreateSink()
        {
            // Any failure is absorbed here, which leaves the control usable but without events. If
            // the cookie was not created, it stays null.
            try {
                //Create a new instance of our event multicaster class
                eventMulticaster = new AxContViewerCtrlEventMulticaster(this);

                // Create a cookie between the ocx and the event multicaster
                cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(_DContViewerCtl));
            } catch (Exception) {
            }
        }

        /// <summary>
        /// AxHost calls this when the control is being released. The catch also absorbs the
        /// exception thrown when cookie was never created because CreateSink failed.
        /// </summary>
        protected override void DetachSink()
        {
            try {
                cookie.Disconnect();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// AxHost calls this once the COM object exists. If the cast to IContViewerCtl fails, the
        /// exception is absorbed and ocx stays null, so every forwarding member then throws
        /// InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try {
                ocx = (IContViewerCtl)GetOcx();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Each RaiseOn method forwards its sender and arguments unchanged to the matching public
        /// event. Checking for null first means that, with no subscribers, the call is simply a
        /// no-op rather than an error.
        /// </summary>
        internal void RaiseOnNewPosition(object sender, _DContViewerCtl_NewPositionEvent e)
        {
            if (NewPosition != null) NewPosition(sender, e);
        }

        internal void RaiseOnCalibrationRequest(object sender, EventArgs e)
        {
            if (CalibrationRequest != null) CalibrationRequest(sender, e);
        }

        internal void RaiseOnRButtonUp(object sender, EventArgs e)
        {
            if (RButtonUp != null) RButtonUp(sender, e);
        }

        internal void RaiseOnAnimationStateChanged(object sender, EventArgs e)
        {
            if (AnimationStateChanged != null) AnimationStateChanged(sender, e);
        }

        internal void RaiseOnOnLButtonClick(object sender, _DContViewerCtl_OnLButtonClickEvent e)
        {
            if (OnLButtonClick != null) OnLButtonClick(sender, e);
        }

        internal void RaiseOnOnRButtonClick(object sender, _DContViewerCtl_OnRButtonClickEvent e)
        {
            if (OnRButtonClick != null) OnRButtonClick(sender, e);
        }

        internal void RaiseOnCursorUpdatingRequested(object sender, EventArgs e)
        {
            if (CursorUpdatingRequested != null) CursorUpdatingRequested(sender, e);
        }

        internal void RaiseOnPausePositionChanged(object sender, EventArgs e)
        {
            if (PausePositionChanged != null) PausePositionChanged(sender, e);
        }

        internal void RaiseOnViewportChanged(object sender, EventArgs e)
        {
            if (ViewportChanged != null) ViewportChanged(sender, e);
        }

        internal void RaiseOnOnLButtonDown(object sender, EventArgs e)
        {
            if (OnLButtonDown != null) OnLButtonDown(sender, e);
        }

        internal void RaiseOnOnLButtonUp(object sender, EventArgs e)
        {
            if (OnLButtonUp != null) OnLButtonUp(sender, e);
        }
    }
}
