/*
 * Declares the managed face of a COM waveform viewer control, so that .NET code can create it,
 * call it and subscribe to its events. The class holds no managed logic: every method, property
 * and event is extern, and the runtime forwards each use to the native object registered under the
 * class GUID, matching members by the dispatch ids given on them. Data goes out as marshalled
 * arguments: strings as BSTR, objects as IUnknown or IDispatch pointers, DateTime values as OLE
 * dates. It comes back through return values, out parameters and events raised from the source
 * interface. The enum at the end supplies the integer codes that SetCursor sends.
 */
namespace ObroRo.Interop.LifeNetContViewCtrl
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;

    /// <summary>
    /// ComImport with the GUID makes `new ContViewerCtrlClass()` create the registered native
    /// object instead of allocating a managed one, and FCanCreate marks the coclass as creatable.
    /// ClassInterfaceType.None means no extra class interface is generated, so callers reach
    /// members only through the interfaces listed. The ComSourceInterfaces string names the event
    /// source interface and ends in two null characters because the attribute takes a
    /// null-separated list. The runtime uses it to hook the declared events to the control's
    /// connection point.
    /// </summary>
    [ComImport, Guid("77A20271-D281-4DB3-9D30-2690933548D4"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("ObroRo.Interop.LifeNetContViewCtrl._DContViewerCtl\0\0")]
    public class ContViewerCtrlClass : IContViewerCtl, ContViewerCtrl, _DContViewerCtl_Event, Interop.LifenetInterfaceDefs.IConfigurableViewer
    {
        /// <summary>
        /// The rectangle is passed as left, top, bottom, right, which is not the left, top, right
        /// order that PrintOutOnIGraphics uses. Arguments are matched by position, so callers must
        /// follow this order exactly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        public virtual extern int PrintOut([In] int hDC, [In] PrintMode mode, [In] int left, [In] int top, [In] int bottom, [In] int right, [In] short GridsPerPage);
        /// <summary>
        /// Each member's dispatch id is the number the native control uses to find it, and the ids
        /// in this class mix hexadecimal and decimal. For example 0x10 is 16, 0x187 is 391 and 40
        /// is plain decimal. A new member needs an id that is not already taken, checked after
        /// converting both forms.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern bool DisplayScroll([In] ScrollCommand nScrollCmd);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        public virtual extern bool MoveToDate([In] DateTime datePos);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
        public virtual extern bool Play();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
        public virtual extern void Stop();
        /// <summary>
        /// EventText is marshalled as a BSTR, and the DateTime argument crosses as an OLE date.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12)]
        public virtual extern void AddAnnotation([In] int EventID, [In, MarshalAs(UnmanagedType.BStr)] string EventText, [In] DateTime DateTime, [In] bool SaveWaveform);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)]
        public virtual extern void Copy();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10)]
        public virtual extern void DeleteAnnotation([In] int EventID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x12)]
        public virtual extern void Refresh();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x15)]
        public virtual extern void SaveAsSummary([In, MarshalAs(UnmanagedType.IDispatch)] object pEpisode);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x16)]
        public virtual extern void DetachPDOs();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x105)]
        public virtual extern void SetTraceColor([In] Interop.LifenetInterfaceDefs.Lead_Type Type, [In, ComAliasName("stdole.OLE_COLOR")] uint color);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x106)][return: ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint GetTraceColor([In] Interop.LifenetInterfaceDefs.Lead_Type Type);
        /// <summary>
        /// Takes the same arguments as AddAnnotation plus an integer annotation event type, and is
        /// reached through its own dispatch id (0x1c, that is 28).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1c)]
        public virtual extern void AddAnnotation2([In] int EventID, [In, MarshalAs(UnmanagedType.BStr)] string EventText, [In] DateTime DateTime, [In] bool SaveWaveform, [In] int AnnotationEventType);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x21)]
        public virtual extern bool IsImpedanceViewSupported([In] Interop.LifenetInterfaceDefs.ImpedanceView zview);
        /// <summary>
        /// pEpisode crosses as a raw IUnknown pointer, while SaveAsSummary takes its episode as
        /// IDispatch. dprRuntimeId is a 64-bit long, not an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x26)]
        public virtual extern void AttachPDO([In, MarshalAs(UnmanagedType.IUnknown)] object pEpisode, [In] long dprRuntimeId, [In] PDOStatus status, [In, MarshalAs(UnmanagedType.BStr)] string FilterID);
        /// <summary>
        /// Paired with GetTraceWidth (0x187 and 0x188, that is 391 and 392). Both are keyed by lead
        /// type, in the same way as SetTraceColor and GetTraceColor at 0x105 and 0x106.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x187)]
        public virtual extern void SetTraceWidth([In] Interop.LifenetInterfaceDefs.Lead_Type Type, [In] int width);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x188)]
        public virtual extern int GetTraceWidth([In] Interop.LifenetInterfaceDefs.Lead_Type Type);
        /// <summary>
        /// The scale object carries its own lead information, so no lead type is passed here.
        /// GetLeadTypeScale, by contrast, takes the lead type explicitly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(40)]
        public virtual extern void SetLeadTypeScale([In, MarshalAs(UnmanagedType.Interface)] Interop.LifeNetViewerConfig.IScaleInfo pScaleInfo);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x29)][return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Interop.LifeNetViewerConfig.IScaleInfo GetLeadTypeScale([In] Interop.LifenetInterfaceDefs.Lead_Type leadType);
        /// <summary>
        /// Visibility and vertical position are kept per RegionId. ShowChannel and IsChannelVisible
        /// form one pair, and GetChannelPosition and SetChannelPosition form another.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2a)]
        public virtual extern void ShowChannel([In] RegionId regionId, [In] bool bVisible);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2b)]
        public virtual extern bool IsChannelVisible([In] RegionId regionId);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2c)][return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern IContinuousWaveformInfo GetWaveformInfo();
        /// <summary>
        /// All four results are out parameters. The last two are marshalled as VARIANTs, so the
        /// caller receives boxed values whose runtime type has to be checked before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2d)]
        public virtual extern void HitTestEx(out DateTime pDate, out PointerState pState, [MarshalAs(UnmanagedType.Struct)] out object pParam1, [MarshalAs(UnmanagedType.Struct)] out object pParam2);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2e)]
        public virtual extern void AutoLayoutChannels();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x2f)]
        public virtual extern float GetChannelPosition([In] RegionId regionId);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x30)]
        public virtual extern void SetChannelPosition([In] RegionId regionId, [In] float fPosition);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(50)]
        public virtual extern void SetDeviceEventEdit([In] int deviceEventID, [In] int caseEventID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x33)]
        public virtual extern void AutoScaleMultilead([In] Interop.LifenetInterfaceDefs.BP_UNITS eBPUnits, [In] Interop.LifenetInterfaceDefs.ETCO2_UNITS eCO2Units);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x34)]
        public virtual extern int PrintIntervalToMetafile([In] DateTime startDateTime, [In] DateTime endDateTime, [In] int width, [In] int gridHeight);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x36)]
        public virtual extern void ResetPausePosition();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x37)]
        public virtual extern void SetDeviceEventDisabled([In] int lDeviceEventID, [In] bool bDisable);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x38)]
        public virtual extern int PrintToMetafile([In] PrintMode mode);
        /// <summary>
        /// height is passed by reference in both directions: the caller supplies a starting value
        /// and reads back the value the control writes. Unlike PrintOut, this method takes a start
        /// and end date to bound the printed span.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x39)]
        public virtual extern int PrintOutOnIGraphics([In, MarshalAs(UnmanagedType.IUnknown)] object pIRenderer, [In] PrintMode mode, [In] DateTime StartDate, [In] DateTime EndDate, [In] int left, [In] int top, [In] int right, [In, Out] ref int height, [In] short GridsPerPage);
        /// <summary>
        /// The enum value crosses as its underlying integer, so CursorId members must keep the
        /// numbering the native control expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3b)]
        public virtual extern void SetCursor([In] CursorId newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(60)]
        public virtual extern void SetEventActivityFlag([In] int caseEventID, [In] bool bActivity);
        /// <summary>
        /// The getter takes a key named dprKey and the setter a dprRuntimeId. Both are 64-bit, and
        /// the adjustment is exchanged as a double.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3f)]
        public virtual extern double GetDateTimeAdjustment([In] long dprKey);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x40)]
        public virtual extern void SetDateTimeAdjustment([In] long dprRuntimeId, [In] double DateTime);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x41)]
        public virtual extern void ResetCalibration();

        /// <summary>
        /// This method and SetColorScheme carry no DispId, unlike the members above. Each passes
        /// its argument as an untyped IUnknown pointer, so no type check happens on the managed
        /// side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetConfiguration([In, MarshalAs(UnmanagedType.IUnknown)] object Configuration);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetColorScheme([In, MarshalAs(UnmanagedType.IUnknown)] object colorScheme);

        /// <summary>
        /// -501 and -513 are the standard stock dispatch ids for BackColor and ForeColor. The
        /// values are OLE_COLOR, carried as an unsigned 32-bit integer.
        /// </summary>
        [ComAliasName("stdole.OLE_COLOR")]
        [DispId(-501)]
        public virtual extern uint BackColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-501)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-501)] set; }

        [ComAliasName("stdole.OLE_COLOR")]
        [DispId(-513)]
        public virtual extern uint ForeColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-513)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-513)] set; }

        [DispId(1)]
        public virtual extern short NumberOfGrids { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)] set; }

        [DispId(2)]
        public virtual extern Interop.LifenetInterfaceDefs.Gain Gain { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)] set; }

        [DispId(3)]
        public virtual extern Interop.LifenetInterfaceDefs.SweepSpeed SweepSpeed { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)] set; }

        /// <summary>
        /// EndDate and StartDate are read-only. Their ids are 8 and 9, while id 7 belongs to
        /// MoveToDate.
        /// </summary>
        [DispId(8)]
        public virtual extern DateTime EndDate { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)] get; }

        [DispId(9)]
        public virtual extern DateTime StartDate { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(9)] get; }

        /// <summary>
        /// Read-only, so callers can only query it.
        /// </summary>
        [DispId(13)]
        public virtual extern bool CanPlay { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(13)] get; }

        [DispId(17)]
        public virtual extern ViewMode ViewMode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(17)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(17)] set; }

        [DispId(19)]
        public virtual extern bool Pause { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(19)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(19)] set; }

        [DispId(20)]
        public virtual extern int Volume { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(20)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(20)] set; }

        /// <summary>
        /// Uses the same OLE_COLOR unsigned encoding as BackColor and ForeColor.
        /// </summary>
        [ComAliasName("stdole.OLE_COLOR")]
        [DispId(23)]
        public virtual extern uint GridColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(23)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(23)] set; }

        [DispId(24)]
        public virtual extern Interop.LifenetInterfaceDefs.ETCO2_UNITS EtCO2Units { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(24)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(24)] set; }

        [DispId(25)]
        public virtual extern Interop.LifenetInterfaceDefs.BP_UNITS BPUnits { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(25)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(25)] set; }

        [DispId(27)]
        public virtual extern bool ShowCPR { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(27)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(27)] set; }

        [DispId(31)]
        public virtual extern Interop.LifenetInterfaceDefs.ImpedanceView ImpedanceView { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(31)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(31)] set; }

        [DispId(32)]
        public virtual extern CPREventsMode CPREventsMode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(32)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(32)] set; }

        /// <summary>
        /// Read-only. Changes to this state are reported through the AnimationStateChanged event
        /// rather than set from managed code.
        /// </summary>
        [DispId(34)]
        public virtual extern AnimationState AnimationState { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(34)] get; }

        [DispId(37)]
        public virtual extern bool ShowWatermark { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(37)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(37)] set; }

        [DispId(49)]
        public virtual extern Interop.LifenetInterfaceDefs.TEMPERATURE_UNITS TemperatureUnits { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(49)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(49)] set; }

        /// <summary>
        /// Read-only. Callers can clear it with ResetPausePosition, and its changes are reported
        /// through PausePositionChanged.
        /// </summary>
        [DispId(53)]
        public virtual extern DateTime PausePosition { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(53)] get; }

        [DispId(58)]
        public virtual extern DateTime Position { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(58)] get; }

        /// <summary>
        /// The viewport is described by a start date plus a width expressed in days as a double.
        /// Changes are reported through ViewportChanged.
        /// </summary>
        [DispId(61)]
        public virtual extern DateTime ViewportStartPosition { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(61)] get; }

        [DispId(62)]
        public virtual extern double ViewportWidthInDays { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(62)] get; }

        /// <summary>
        /// This pair stands in for a property indexed by annotation event type, one flag per type,
        /// because C# cannot declare a parameterized property here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool get_HighlightAnnotation([In] int annotationEventType);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void set_HighlightAnnotation([In] int annotationEventType, [In] bool pVal);

        /// <summary>
        /// Subscribing to any of these extern events makes the runtime connect a sink to the
        /// control's source interface, and handlers run when the native control raises the event.
        /// </summary>
        public virtual extern event _DContViewerCtl_NewPositionEventHandler NewPosition;
        public virtual extern event _DContViewerCtl_CalibrationRequestEventHandler CalibrationRequest;
        public virtual extern event _DContViewerCtl_OnRButtonClickEventHandler OnRButtonClick;
        public virtual extern event _DContViewerCtl_AnimationStateChangedEventHandler AnimationStateChanged;
        public virtual extern event _DContViewerCtl_OnLButtonClickEventHandler OnLButtonClick;
        public virtual extern event _DContViewerCtl_RButtonUpEventHandler RButtonUp;
        public virtual extern event _DContViewerCtl_CursorUpdatingRequestedEventHandler CursorUpdatingRequested;
        public virtual extern event _DContViewerCtl_PausePositionChangedEventHandler PausePositionChanged;
        public virtual extern event _DContViewerCtl_ViewportChangedEventHandler ViewportChanged;
        public virtual extern event _DContViewerCtl_OnLButtonDownEventHandler OnLButtonDown;
        public virtual extern event _DContViewerCtl_OnLButtonUpEventHandler OnLButtonUp;
    }

    /// <summary>
    /// No explicit values are given, so members are numbered in declaration order from
    /// CursorId_Default at 0 to CursorId_SizeNS at 10. Inserting or reordering a member shifts
    /// every later number and changes what SetCursor sends.
    /// </summary>
    [Guid("4B6C47E3-5545-4CF8-BA2B-351E8E709A4D")]
    public enum CursorId
    {
        CursorId_Default,
        CursorId_AnnotationAdd,
        CursorId_AnnotationDelete,
        CursorId_AnnotationEdit,
        CursorId_VEventDelete,
        CursorId_VEventAdd,
        CursorId_CPRPeriodBreak,
        CursorId_CEventDelete,
        CursorId_CEventErase,
        CursorId_CEventAdd,
        /// <summary>
        /// Last member, value 10 by implicit numbering. Adding a member after it gets 11 without
        /// shifting any existing value.
        /// </summary>
        CursorId_SizeNS
    }
}
