/*
 * Declares the managed COM interop surface of a viewer control, so .NET code can drive it and
 * receive its events. IContViewerCtl carries the calls and properties sent to the control, and
 * _DContViewerCtl lists the events the control raises back. ContViewerCtrl joins the two so that
 * one object both takes calls and exposes .NET events. Subscribing with += on an event declared in
 * _DContViewerCtl_Event, with one of the delegates at the end, routes that event to the handler.
 * IContinuousWaveformInfo is handed out by GetWaveformInfo, and the enums travel as plain integers
 * in arguments and properties.
 */
namespace ObroRo.Interop.LifeNetContViewCtrl
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// With ComImport and no InterfaceType attribute this is treated as dual, so calls go through
	/// vtable slots taken in declaration order; moving, inserting or removing a member shifts every
	/// later slot, even where its DispId stays the same.
	/// </summary>
	[ComImport, Guid("67762DCD-ECEE-447F-9E7C-FD29F855784E"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	public interface IContViewerCtl
	{
		/// <summary>
		/// OLE_COLOR is passed as a 32-bit COLORREF-style value laid out as 0x00BBGGRR, so pure red
		/// is 0x000000FF.
		/// </summary>
		[DispId(261)]
		void SetTraceColor([In] ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type, [In, ComAliasName("stdole.OLE_COLOR")] uint color);

		[return: ComAliasName("stdole.OLE_COLOR")]
		[DispId(262)]
		uint GetTraceColor([In] ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type);

		/// <summary>
		/// The edge arguments come in the order left, top, bottom, right, so callers must pass
		/// bottom before right; hDC is a device context handle narrowed to int.
		/// </summary>
		[DispId(4)]
		int PrintOut([In] int hDC, [In] PrintMode mode, [In] int left, [In] int top, [In] int bottom, [In] int right, [In] short GridsPerPage);

		[DispId(5)]
		bool DisplayScroll([In] ScrollCommand nScrollCmd);

		/// <summary>
		/// DateTime arguments are marshalled as OLE Automation DATE values, which count days as a
		/// double; ViewportWidthInDays uses that same day unit.
		/// </summary>
		[DispId(7)]
		bool MoveToDate([In] DateTime datePos);

		[DispId(10)]
		bool Play();

		[DispId(11)]
		void Stop();

		/// <summary>
		/// EventText goes across as a BSTR.
		/// </summary>
		[DispId(12)]
		void AddAnnotation([In] int EventID, [In, MarshalAs(UnmanagedType.BStr)] string EventText, [In] DateTime DateTime, [In] bool SaveWaveform);

		[DispId(15)]
		void Copy();

		[DispId(16)]
		void DeleteAnnotation([In] int EventID);

		[DispId(18)]
		void Refresh();

		[DispId(21)]
		void SaveAsSummary([In, MarshalAs(UnmanagedType.IDispatch)] object pEpisode);

		[DispId(22)]
		void DetachPDOs();

		/// <summary>
		/// Takes the same arguments as AddAnnotation, followed by an int annotation event type.
		/// </summary>
		[DispId(28)]
		void AddAnnotation2([In] int EventID, [In, MarshalAs(UnmanagedType.BStr)] string EventText, [In] DateTime DateTime, [In] bool SaveWaveform, [In] int AnnotationEventType);

		[DispId(33)]
		bool IsImpedanceViewSupported([In] ObroRo.Interop.LifenetInterfaceDefs.ImpedanceView zview);

		/// <summary>
		/// pEpisode is passed as IUnknown here, while SaveAsSummary passes it as IDispatch;
		/// dprRuntimeId is a 64-bit long.
		/// </summary>
		[DispId(38)]
		void AttachPDO([In, MarshalAs(UnmanagedType.IUnknown)] object pEpisode, [In] long dprRuntimeId, [In] PDOStatus status, [In, MarshalAs(UnmanagedType.BStr)] string FilterID);

		[DispId(391)]
		void SetTraceWidth([In] ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type, [In] int width);

		[DispId(392)]
		int GetTraceWidth([In] ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type);

		[DispId(40)]
		void SetLeadTypeScale([In, MarshalAs(UnmanagedType.Interface)] ObroRo.Interop.LifeNetViewerConfig.IScaleInfo pScaleInfo);

		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(41)]
		ObroRo.Interop.LifeNetViewerConfig.IScaleInfo GetLeadTypeScale([In] ObroRo.Interop.LifenetInterfaceDefs.Lead_Type leadType);

		[DispId(42)]
		void ShowChannel([In] ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation.RegionId regionId, [In] bool bVisible);

		[DispId(43)]
		bool IsChannelVisible([In] ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation.RegionId regionId);

		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(44)]
		IContinuousWaveformInfo GetWaveformInfo();

		/// <summary>
		/// UnmanagedType.Struct on an object parameter marshals it as a VARIANT, so pParam1 and
		/// pParam2 come back as boxed values of whatever type the control stored; check their type
		/// before casting.
		/// </summary>
		[DispId(45)]
		void HitTestEx(out DateTime pDate, out PointerState pState, [MarshalAs(UnmanagedType.Struct)] out object pParam1, [MarshalAs(UnmanagedType.Struct)] out object pParam2);

		[DispId(46)]
		void AutoLayoutChannels();

		[DispId(47)]
		float GetChannelPosition([In] ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation.RegionId regionId);

		[DispId(48)]
		void SetChannelPosition([In] ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation.RegionId regionId, [In] float fPosition);

		[DispId(50)]
		void SetDeviceEventEdit([In] int deviceEventID, [In] int caseEventID);

		[DispId(51)]
		void AutoScaleMultilead([In] ObroRo.Interop.LifenetInterfaceDefs.BP_UNITS eBPUnits, [In] ObroRo.Interop.LifenetInterfaceDefs.ETCO2_UNITS eCO2Units);

		/// <summary>
		/// The int result comes from the control as-is; this declaration does not show whether it
		/// is a handle or a status.
		/// </summary>
		[DispId(52)]
		int PrintIntervalToMetafile([In] DateTime startDateTime, [In] DateTime endDateTime, [In] int width, [In] int gridHeight);

		[DispId(54)]
		void ResetPausePosition();

		[DispId(55)]
		void SetDeviceEventDisabled([In] int lDeviceEventID, [In] bool bDisable);

		[DispId(56)]
		int PrintToMetafile([In] PrintMode mode);

		/// <summary>
		/// height is in/out: the caller passes a value and reads back whatever the control writes
		/// into it.
		/// </summary>
		[DispId(57)]
		int PrintOutOnIGraphics([In, MarshalAs(UnmanagedType.IUnknown)] object pIRenderer, [In] PrintMode mode, [In] DateTime StartDate, [In] DateTime EndDate, [In] int left, [In] int top, [In] int right, [In, Out] ref int height, [In] short GridsPerPage);

		[DispId(59)]
		void SetCursor([In] CursorId newVal);

		[DispId(60)]
		void SetEventActivityFlag([In] int caseEventID, [In] bool bActivity);

		/// <summary>
		/// 0x3f, 0x40 and 0x41 are 63, 64 and 65, which continue the numbering after 62.
		/// </summary>
		[DispId(0x3f)]
		double GetDateTimeAdjustment([In] long dprKey);

		[DispId(0x40)]
		void SetDateTimeAdjustment([In] long dprRuntimeId, [In] double DateTime);

		[DispId(0x41)]
		void ResetCalibration();

		/// <summary>
		/// -501 and -513 are the standard stock DISPIDs for BackColor and ForeColor, so containers
		/// that know stock properties can reach them.
		/// </summary>
		[ComAliasName("stdole.OLE_COLOR")]
		[DispId(-501)]
		uint BackColor { [DispId(-501)] get; [DispId(-501)] set; }

		[ComAliasName("stdole.OLE_COLOR")]
		[DispId(-513)]
		uint ForeColor { [DispId(-513)] get; [DispId(-513)] set; }

		[DispId(1)]
		short NumberOfGrids { [DispId(1)] get; [DispId(1)] set; }

		[DispId(2)]
		ObroRo.Interop.LifenetInterfaceDefs.Gain Gain { [DispId(2)] get; [DispId(2)] set; }

		[DispId(3)]
		ObroRo.Interop.LifenetInterfaceDefs.SweepSpeed SweepSpeed { [DispId(3)] get; [DispId(3)] set; }

		[DispId(8)]
		DateTime EndDate { [DispId(8)] get; }

		[DispId(9)]
		DateTime StartDate { [DispId(9)] get; }

		[DispId(13)]
		bool CanPlay { [DispId(13)] get; }

		[DispId(17)]
		ViewMode ViewMode { [DispId(17)] get; [DispId(17)] set; }

		[DispId(19)]
		bool Pause { [DispId(19)] get; [DispId(19)] set; }

		[DispId(20)]
		int Volume { [DispId(20)] get; [DispId(20)] set; }

		[ComAliasName("stdole.OLE_COLOR")]
		[DispId(23)]
		uint GridColor { [DispId(23)] get; [DispId(23)] set; }

		[DispId(24)]
		ObroRo.Interop.LifenetInterfaceDefs.ETCO2_UNITS EtCO2Units { [DispId(24)] get; [DispId(24)] set; }

		[DispId(25)]
		ObroRo.Interop.LifenetInterfaceDefs.BP_UNITS BPUnits { [DispId(25)] get; [DispId(25)] set; }

		[DispId(27)]
		bool ShowCPR { [DispId(27)] get; [DispId(27)] set; }

		[DispId(31)]
		ObroRo.Interop.LifenetInterfaceDefs.ImpedanceView ImpedanceView { [DispId(31)] get; [DispId(31)] set; }

		[DispId(32)]
		CPREventsMode CPREventsMode { [DispId(32)] get; [DispId(32)] set; }

		[DispId(34)]
		AnimationState AnimationState { [DispId(34)] get; }

		[DispId(37)]
		bool ShowWatermark { [DispId(37)] get; [DispId(37)] set; }

		[DispId(49)]
		ObroRo.Interop.LifenetInterfaceDefs.TEMPERATURE_UNITS TemperatureUnits { [DispId(49)] get; [DispId(49)] set; }

		[DispId(53)]
		DateTime PausePosition { [DispId(53)] get; }

		[DispId(58)]
		DateTime Position { [DispId(58)] get; }

		[DispId(61)]
		DateTime ViewportStartPosition { [DispId(61)] get; }

		/// <summary>
		/// Unlike most dates here, this width is a plain double and not a DateTime.
		/// </summary>
		[DispId(62)]
		double ViewportWidthInDays { [DispId(62)] get; }

		/// <summary>
		/// HighlightAnnotation is a property indexed by the annotation event type; C# declares it as
		/// its accessor pair.
		/// </summary>
		bool get_HighlightAnnotation([In] int annotationEventType);

		void set_HighlightAnnotation([In] int annotationEventType, [In] bool pVal);
	}

	/// <summary>
	/// A pure dispinterface: the control raises these events through IDispatch::Invoke by DispId,
	/// so the DispIds must match the control's, while member order does not matter.
	/// </summary>
	[ComImport, Guid("59A13FAA-F278-4356-87C5-24A2A40D88ED"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _DContViewerCtl
	{
		/// <summary>
		/// PreserveSig stops the runtime from wrapping these void members in HRESULT handling.
		/// </summary>
		[PreserveSig]
		[DispId(2)]
		void NewPosition([In, Out] ref DateTime datePos);

		[PreserveSig]
		[DispId(3)]
		void CalibrationRequest();

		[PreserveSig]
		[DispId(4)]
		void RButtonUp();

		[PreserveSig]
		[DispId(5)]
		void AnimationStateChanged();

		/// <summary>
		/// wParam and lParam are forwarded to the handler as raw ints.
		/// </summary>
		[PreserveSig]
		[DispId(7)]
		void OnLButtonClick([In] int wParam, [In] int lParam);

		[PreserveSig]
		[DispId(8)]
		void OnRButtonClick([In] int wParam, [In] int lParam);

		[PreserveSig]
		[DispId(9)]
		void CursorUpdatingRequested();

		[PreserveSig]
		[DispId(10)]
		void PausePositionChanged();

		[PreserveSig]
		[DispId(11)]
		void ViewportChanged();

		[PreserveSig]
		[DispId(12)]
		void OnLButtonDown();

		[PreserveSig]
		[DispId(13)]
		void OnLButtonUp();
	}

	/// <summary>
	/// Coclass interface: it carries the Guid of IContViewerCtl, and creating it creates
	/// ContViewerCtrlClass.
	/// </summary>
	[ComImport, Guid("67762DCD-ECEE-447F-9E7C-FD29F855784E"), CoClass(typeof(ContViewerCtrlClass))]
	public interface ContViewerCtrl : IContViewerCtl, _DContViewerCtl_Event
	{
	}

	/// <summary>
	/// Managed view of the _DContViewerCtl events; the runtime serves it through
	/// _DContViewerCtl_EventProvider.
	/// </summary>
	[ComEventInterface(typeof(_DContViewerCtl), typeof(_DContViewerCtl_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
	public interface _DContViewerCtl_Event
	{
		/// <summary>
		/// Each event is tied to the _DContViewerCtl method of the same name, so a name changed on
		/// one side only leaves that event without a source.
		/// </summary>
		event _DContViewerCtl_NewPositionEventHandler NewPosition;

		event _DContViewerCtl_CalibrationRequestEventHandler CalibrationRequest;

		event _DContViewerCtl_OnRButtonClickEventHandler OnRButtonClick;

		event _DContViewerCtl_AnimationStateChangedEventHandler AnimationStateChanged;

		event _DContViewerCtl_OnLButtonClickEventHandler OnLButtonClick;

		event _DContViewerCtl_RButtonUpEventHandler RButtonUp;

		event _DContViewerCtl_CursorUpdatingRequestedEventHandler CursorUpdatingRequested;

		event _DContViewerCtl_PausePositionChangedEventHandler PausePositionChanged;

		event _DContViewerCtl_ViewportChangedEventHandler ViewportChanged;

		event _DContViewerCtl_OnLButtonDownEventHandler OnLButtonDown;

		event _DContViewerCtl_OnLButtonUpEventHandler OnLButtonUp;
	}

	/// <summary>
	/// Dual interface reached through IContViewerCtl.GetWaveformInfo; its calls likewise rely on
	/// declaration order.
	/// </summary>
	[ComImport, Guid("A3239772-6EF5-471F-8C94-5AE5A8E37A33"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface IContinuousWaveformInfo
	{
		[DispId(1)]
		bool IsRegionPresent([In] ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation.RegionId regionId);

		[DispId(2)]
		bool IsLeadPresent([In] ObroRo.Interop.LifenetInterfaceDefs.Lead_Type leadType);

		[DispId(3)]
		bool IsLeadPresentAtPoint([In] ObroRo.Interop.LifenetInterfaceDefs.Lead_Type leadType, [In] DateTime dtTime);

		/// <summary>
		/// The min and max come back as doubles for the given lead type.
		/// </summary>
		[DispId(4)]
		double GetLeadValueMin([In] ObroRo.Interop.LifenetInterfaceDefs.Lead_Type leadType);

		[DispId(5)]
		double GetLeadValueMax([In] ObroRo.Interop.LifenetInterfaceDefs.Lead_Type leadType);
	}

	/// <summary>
	/// Members take implicit values from 0 (BitUp) up to 7 (BottomOrRight), and the control
	/// receives only those integers.
	/// </summary>
	[Guid("3D7ACBF4-9DEA-4321-BAAE-3B914A4D602A")]
	public enum ScrollCommand
	{
		BitUp,
		BitDown,
		LineUp,
		LineDown,
		PageUp,
		PageDown,
		// Appended for the case view (005): one page towards the start / the end.
		TopOrLeft,
		BottomOrRight,
	}

	[Guid("F9A9E744-5C1C-4A11-94C3-4FDCD3EDF4D2")]
	public enum PDOStatus
	{
		/// <summary>
		/// Implicit values 0, 1 and 2, in this order.
		/// </summary>
		PDOStatus_Primary,
		PDOStatus_Secondary,
		PDOStatus_Additional,
	}

	[Guid("7963A8C3-A8A2-45CB-B8D2-21EC587176A1")]
	public enum NewAnnotationID
	{
		/// <summary>
		/// The value is int.MinValue (-2147483648), the lowest value an int event ID can hold.
		/// </summary>
		annotation_New = -2147483648,
	}

	[Guid("392FD724-2508-4C02-A63E-CB605EAD5787")]
	public enum PointerState
	{
		/// <summary>
		/// Values run from 0 (PS_Normal) to 6 (PS_OnChannelSeparator), so the appended members
		/// begin at 4.
		/// </summary>
		PS_Normal,
		PS_EventDetected,
		PS_DragIsPossible,
		PS_InDragMode,
		// Appended for the case view (005), which tells off-waveform, region and channel hits apart.
		PS_OffWaveform,
		PS_OnRegion,
		PS_OnChannelSeparator,
	}

	[Guid("FBA2000D-E9AE-45B8-BBE3-14E9E73601A3")]
	public enum PrintMode
	{
		/// <summary>
		/// Implicit values run from 0 to 6 in the order listed.
		/// </summary>
		PrintMode_CurrentPage,
		PrintMode_FirstPageContinuous,
		PrintMode_NextPageContinuous,
		PrintMode_FirstPageSummary,
		PrintMode_NextPageSummary,
		PrintMode_ContinuousPageLayout,
		PrintMode_SummaryPageLayout
	}

	[Guid("F12A0D99-1265-42A1-83E8-C6374205FF6C")]
	public enum ViewMode
	{
		/// <summary>
		/// Auto (0, the default) leaves the choice of mode to the control.
		/// </summary>
		Auto = 0,
		/// <summary>
		/// Explicit values pin the integers the control sees even if members are reordered.
		/// </summary>
		Continuous = 1,
		Summary = 2
	}

	/// <summary>
	/// Each delegate's parameters must match the _DContViewerCtl method of the same name, including
	/// the by-reference DateTime used here.
	/// </summary>
	[ComVisible(false)]
	public delegate void _DContViewerCtl_NewPositionEventHandler([In, Out] ref DateTime datePos);

	[ComVisible(false)]
	public delegate void _DContViewerCtl_CalibrationRequestEventHandler();

	/// <summary>
	/// Gets the same raw wParam and lParam ints as the left-button click handler below.
	/// </summary>
	[ComVisible(false)]
	public delegate void _DContViewerCtl_OnRButtonClickEventHandler([In] int wParam, [In] int lParam);

	[ComVisible(false)]
	public delegate void _DContViewerCtl_AnimationStateChangedEventHandler();

	[ComVisible(false)]
	public delegate void _DContViewerCtl_OnLButtonClickEventHandler([In] int wParam, [In] int lParam);

	[ComVisible(false)]
	public delegate void _DContViewerCtl_RButtonUpEventHandler();

	[ComVisible(false)]
	public delegate void _DContViewerCtl_CursorUpdatingRequestedEventHandler();

	[ComVisible(false)]
	public delegate void _DContViewerCtl_PausePositionChangedEventHandler();

	[ComVisible(false)]
	public delegate void _DContViewerCtl_ViewportChangedEventHandler();

	[ComVisible(false)]
	public delegate void _DContViewerCtl_OnLButtonDownEventHandler();

	/// <summary>
	/// Handlers take no arguments, so they must read any state they need back from the control.
	/// </summary>
	[ComVisible(false)]
	public delegate void _DContViewerCtl_OnLButtonUpEventHandler();
}
