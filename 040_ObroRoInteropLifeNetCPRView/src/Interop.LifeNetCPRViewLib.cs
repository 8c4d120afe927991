/*
 * Declares the managed COM definitions for two CPR report view controls and their helper
 * interfaces. It also supplies the code that turns COM connection-point events into .NET events.
 * CPRViewIntervalsClass and CPRViewOneMinuteClass expose the same ICPRView members by DispId, and
 * the runtime forwards each extern call to the wrapped COM object. Events run the other way:
 * subscribing to OnNavigate or CalibrationRequest goes through _ICPRViewEvents_EventProvider,
 * which looks up the container's connection point on first use, advises one
 * _ICPRViewEvents_SinkHelper per handler and keeps the cookies for unadvising. The connection
 * point and sink list exist only while at least one handler is attached, and Dispose clears them.
 * Warning 1591 about missing XML docs is silenced here and restored at the end of the file.
 */
#pragma warning disable 1591

namespace ObroRo.Interop.LifeNetCPRView
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System;
    
    
    /// <summary>
    /// CPRViewIntervalsClass
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("E54F2A32-BFD7-4626-AD88-DC2753F973F1")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("ObroRo.Interop.LifeNetCPRView._ICPRViewEvents\0\0")]
    [ComImport()]
    public class CPRViewIntervalsClass : ICPRView, CPRViewIntervals, _ICPRViewEvents_Event
    {
        
        /// <summary>
        /// Passes a report entity to the control as a COM interface pointer. The extern
        /// InternalCall body has no managed code, so the runtime forwards the call to the wrapped
        /// COM object by DispId 51. This number and every other DispId in this class must match the
        /// ones declared on ICPRView.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(51)]
        public virtual extern void LoadReport([In(), MarshalAs(UnmanagedType.Interface)] ObroRo.CodeStatDataModel.Entities.Abstract.IReportEntity pReport);
        
        /// <summary>
        /// Sends a device context handle, a CPRPrintMode and four bounding coordinates to the
        /// control and returns its int result unchanged. The handle crosses as a plain 32-bit int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(54)]
        public virtual extern int PrintOut([In()] int hDC, [In()] ObroRo.Interop.LifenetInterfaceDefs.CPRPrintMode mode, [In()] int left, [In()] int top, [In()] int right, [In()] int bottom);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(55)]
        public virtual extern void Copy();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(56)]
        public virtual extern void Refresh();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(57)]
        public virtual extern void PrintOutHeader([In()] int hDC, [In()] int left, [In()] int top, [In()] int right, [In()] int bottom);
        
        /// <summary>
        /// The object parameter is marshaled as a VARIANT (UnmanagedType.Struct on object), so a
        /// boxed number, a string or null can be sent for the chosen SummaryMeasurementsItemType.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(59)]
        public virtual extern void SetSummaryMeasurementsValue([In()] ObroRo.Interop.LifenetInterfaceDefs.SummaryMeasurementsItemType type, [In(), MarshalAs(UnmanagedType.Struct)] object value);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(60)]
        public virtual extern void SetSummaryMeasurementsVisibility([In()] ObroRo.Interop.LifenetInterfaceDefs.SummaryMeasurementsItemType type, bool visibility);
        
        /// <summary>
        /// The label crosses as a BSTR; a null string reaches the control as a null BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61)]
        public virtual extern void SetSummaryMeasurementsCustomItemLabel([MarshalAs(UnmanagedType.BStr)] string label);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(76)]
        public virtual extern void Clear();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(77)]
        public virtual extern void Validate();
        
        /// <summary>
        /// SuspendLayout and ResumeLayout are separate DispIds (80 and 81) with no arguments; any
        /// pairing between them is kept by the COM control, not by this declaration.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(80)]
        public virtual extern void SuspendLayout();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(81)]
        public virtual extern void ResumeLayout();
        
        /// <summary>
        /// DispId -501 is the standard OLE DISPID_BACKCOLOR. The value is an OLE_COLOR carried as
        /// uint, not a System.Drawing.Color; ColorTranslator.ToOle and FromOle convert between the
        /// two.
        /// </summary>
        [ComAliasName("stdole.OLE_COLOR")]
        [DispId(-501)]
        public virtual extern uint BackColor { [MethodImpl(MethodImplOptions.InternalCall), DispId(-501)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(-501)] set; }
        
        [DispId(1)]
        public virtual extern bool StatisticsTableCommentsVisible { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] set; }
        
        /// <summary>
        /// DateTime crosses COM as an OLE DATE, so values are limited to the range and precision
        /// that the OLE date format can hold.
        /// </summary>
        [DispId(3)]
        public virtual extern System.DateTime CustomInitialRhythmDate { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] set; }
        
        [DispId(4)]
        public virtual extern string InitialRhythmLabel { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] set; }
        
        [DispId(5)]
        public virtual extern System.DateTime ReportDate { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] set; }
        
        [DispId(12)]
        public virtual extern bool PowerOnSuppressed { [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] set; }
        
        [DispId(21)]
        public virtual extern bool DialBoxVisible { [MethodImpl(MethodImplOptions.InternalCall), DispId(21)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(21)] set; }
        
        [DispId(22)]
        public virtual extern bool HeaderVisible { [MethodImpl(MethodImplOptions.InternalCall), DispId(22)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(22)] set; }
        
        /// <summary>
        /// Only a getter is declared for this member, so managed code can read it but not assign
        /// it. DataChanged and CPRAlgorithmResult are read-only in the same way.
        /// </summary>
        [DispId(25)]
        public virtual extern float QuikViewVertPosition { [MethodImpl(MethodImplOptions.InternalCall), DispId(25)] get; }
        
        /// <summary>
        /// The enum types used by ReportMode, EtCO2Units and CPRAlgorithmResult come from other
        /// namespaces and cross COM as their integer values.
        /// </summary>
        [DispId(66)]
        public virtual extern ObroRo.Interop.LifenetInterfaceDefs.CPRReportViewMode ReportMode { [MethodImpl(MethodImplOptions.InternalCall), DispId(66)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(66)] set; }
        
        [DispId(69)]
        public virtual extern int MaxCommentLinesCount { [MethodImpl(MethodImplOptions.InternalCall), DispId(69)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(69)] set; }
        
        [DispId(70)]
        public virtual extern bool ReadOnly { [MethodImpl(MethodImplOptions.InternalCall), DispId(70)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(70)] set; }
        
        [DispId(71)]
        public virtual extern bool DataChanged { [MethodImpl(MethodImplOptions.InternalCall), DispId(71)] get; }
        
        [DispId(73)]
        public virtual extern ObroRo.Interop.LifenetInterfaceDefs.ETCO2_UNITS EtCO2Units { [MethodImpl(MethodImplOptions.InternalCall), DispId(73)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(73)] set; }
        
        [DispId(74)]
        public virtual extern bool TrendVisible { [MethodImpl(MethodImplOptions.InternalCall), DispId(74)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(74)] set; }
        
        [DispId(78)]
        public virtual extern bool IsPrintingMode { [MethodImpl(MethodImplOptions.InternalCall), DispId(78)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(78)] set; }
        
        [DispId(79)]
        public virtual extern ObroRo.CodeStatDataModel.Entities.Enumerations.CPRAlgorithmResult CPRAlgorithmResult { [MethodImpl(MethodImplOptions.InternalCall), DispId(79)] get; }
        
        [DispId(82)]
        public virtual extern float PrintCalibrationFactor { [MethodImpl(MethodImplOptions.InternalCall), DispId(82)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(82)] set; }
        
        /// <summary>
        /// Declared extern with no accessors. The runtime routes add and remove through the
        /// _ICPRViewEvents_Event provider named by ComSourceInterfaces on this class.
        /// </summary>
        public virtual extern event _ICPRViewEvents_OnNavigateEventHandler OnNavigate;
        
        public virtual extern event _ICPRViewEvents_CalibrationRequestEventHandler CalibrationRequest;
    }
    
    /// <summary>
    /// CPRViewOneMinuteClass
    /// </summary>
    [TypeLibType((TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FLicensed))]
    [Guid("AF1C29B6-5E08-4BB0-B113-5FC47D40E693")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("ObroRo.Interop.LifeNetCPRView._ICPRViewEvents\0\0")]
    [ComImport()]
    public class CPRViewOneMinuteClass : ICPRView, CPRViewOneMinute, _ICPRViewEvents_Event
    {
        
        /// <summary>
        /// Uses the same DispIds as CPRViewIntervalsClass, so code written against ICPRView works
        /// with either coclass. This class differs only in its GUID and the FLicensed flag, which
        /// marks the COM class as requiring a license when it is created.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(51)]
        public virtual extern void LoadReport([In(), MarshalAs(UnmanagedType.Interface)] ObroRo.CodeStatDataModel.Entities.Abstract.IReportEntity pReport);
        
        /// <summary>
        /// Same device context, mode and bounds contract as PrintOut on CPRViewIntervalsClass.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(54)]
        public virtual extern int PrintOut([In()] int hDC, [In()] ObroRo.Interop.LifenetInterfaceDefs.CPRPrintMode mode, [In()] int left, [In()] int top, [In()] int right, [In()] int bottom);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(55)]
        public virtual extern void Copy();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(56)]
        public virtual extern void Refresh();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(57)]
        public virtual extern void PrintOutHeader([In()] int hDC, [In()] int left, [In()] int top, [In()] int right, [In()] int bottom);
        
        /// <summary>
        /// VARIANT marshaling of value works the same way as on the Intervals class.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(59)]
        public virtual extern void SetSummaryMeasurementsValue([In()] ObroRo.Interop.LifenetInterfaceDefs.SummaryMeasurementsItemType type, [In(), MarshalAs(UnmanagedType.Struct)] object value);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(60)]
        public virtual extern void SetSummaryMeasurementsVisibility([In()] ObroRo.Interop.LifenetInterfaceDefs.SummaryMeasurementsItemType type, bool visibility);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61)]
        public virtual extern void SetSummaryMeasurementsCustomItemLabel([MarshalAs(UnmanagedType.BStr)] string label);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(76)]
        public virtual extern void Clear();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(77)]
        public virtual extern void Validate();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(80)]
        public virtual extern void SuspendLayout();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(81)]
        public virtual extern void ResumeLayout();
        
        /// <summary>
        /// OLE_COLOR as uint under DISPID_BACKCOLOR, as on the Intervals class.
        /// </summary>
        [ComAliasName("stdole.OLE_COLOR")]
        [DispId(-501)]
        public virtual extern uint BackColor { [MethodImpl(MethodImplOptions.InternalCall), DispId(-501)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(-501)] set; }
        
        [DispId(1)]
        public virtual extern bool StatisticsTableCommentsVisible { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] set; }
        
        [DispId(3)]
        public virtual extern System.DateTime CustomInitialRhythmDate { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] set; }
        
        [DispId(4)]
        public virtual extern string InitialRhythmLabel { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] set; }
        
        [DispId(5)]
        public virtual extern System.DateTime ReportDate { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] set; }
        
        [DispId(12)]
        public virtual extern bool PowerOnSuppressed { [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] set; }
        
        [DispId(21)]
        public virtual extern bool DialBoxVisible { [MethodImpl(MethodImplOptions.InternalCall), DispId(21)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(21)] set; }
        
        [DispId(22)]
        public virtual extern bool HeaderVisible { [MethodImpl(MethodImplOptions.InternalCall), DispId(22)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(22)] set; }
        
        [DispId(25)]
        public virtual extern float QuikViewVertPosition { [MethodImpl(MethodImplOptions.InternalCall), DispId(25)] get; }
        
        [DispId(66)]
        public virtual extern ObroRo.Interop.LifenetInterfaceDefs.CPRReportViewMode ReportMode { [MethodImpl(MethodImplOptions.InternalCall), DispId(66)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(66)] set; }
        
        [DispId(69)]
        public virtual extern int MaxCommentLinesCount { [MethodImpl(MethodImplOptions.InternalCall), DispId(69)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(69)] set; }
        
        [DispId(70)]
        public virtual extern bool ReadOnly { [MethodImpl(MethodImplOptions.InternalCall), DispId(70)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(70)] set; }
        
        [DispId(71)]
        public virtual extern bool DataChanged { [MethodImpl(MethodImplOptions.InternalCall), DispId(71)] get; }
        
        [DispId(73)]
        public virtual extern ObroRo.Interop.LifenetInterfaceDefs.ETCO2_UNITS EtCO2Units { [MethodImpl(MethodImplOptions.InternalCall), DispId(73)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(73)] set; }
        
        [DispId(74)]
        public virtual extern bool TrendVisible { [MethodImpl(MethodImplOptions.InternalCall), DispId(74)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(74)] set; }
        
        [DispId(78)]
        public virtual extern bool IsPrintingMode { [MethodImpl(MethodImplOptions.InternalCall), DispId(78)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(78)] set; }
        
        [DispId(79)]
        public virtual extern ObroRo.CodeStatDataModel.Entities.Enumerations.CPRAlgorithmResult CPRAlgorithmResult { [MethodImpl(MethodImplOptions.InternalCall), DispId(79)] get; }
        
        [DispId(82)]
        public virtual extern float PrintCalibrationFactor { [MethodImpl(MethodImplOptions.InternalCall), DispId(82)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(82)] set; }
        
        /// <summary>
        /// Attaching a handler here creates one sink on the COM source through
        /// _ICPRViewEvents_EventProvider.
        /// </summary>
        public virtual extern event _ICPRViewEvents_OnNavigateEventHandler OnNavigate;
        
        /// <summary>
        /// Each added handler gets its own sink and cookie, separate from any OnNavigate handler.
        /// </summary>
        public virtual extern event _ICPRViewEvents_CalibrationRequestEventHandler CalibrationRequest;
    }
    
    /// <summary>
    /// _ICPRHeader Interface
    /// </summary>
    [TypeLibType((TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable))]
    [Guid("B0C678F3-95AB-463B-8D4B-6408801AA08F")]
    [ComImport()]
    public interface ICPRHeader
    {
        
        /// <summary>
        /// Shares DispId -512 with the Font property below and is the by-value assignment form of
        /// that property. FRequestEdit and FBindable mark it as a bindable property that asks
        /// permission before edits.
        /// </summary>
        [DispId(-512)]
        [TypeLibFunc((TypeLibFuncFlags.FRequestEdit | TypeLibFuncFlags.FBindable))]
        void let_Font([In(), MarshalAs(UnmanagedType.Interface)] [ComAliasName("stdole.IFontDisp")] stdole.IFontDisp ppFont);
        
        /// <summary>
        /// Sets a title and a value for the entry identified by lID; both strings cross as BSTRs.
        /// </summary>
        [DispId(1)]
        void SetTitleValue([In()] int lID, [In(), MarshalAs(UnmanagedType.BStr)] string bstrTitle, [In(), MarshalAs(UnmanagedType.BStr)] string bstrValue);
        
        /// <summary>
        /// Clear on the header is DispId 2, unlike Clear on ICPRView, which is DispId 76; the two
        /// interfaces number their members independently.
        /// </summary>
        [DispId(2)]
        void Clear();
        
        [DispId(3)]
        void SetNoteString([In(), MarshalAs(UnmanagedType.BStr)] string bstrNote);
        
        [DispId(4)]
        void SetNonPaddlesIntervalsIndicatorString([In(), MarshalAs(UnmanagedType.BStr)] string bstrNonPaddlesIntervalsIndicatorString);
        
        [ComAliasName("stdole.OLE_COLOR")]
        [DispId(-501)]
        uint BackColor { [DispId(-501)] get; [DispId(-501)] set; }
        
        /// <summary>
        /// DispId -512 is the standard DISPID_FONT. The font is passed as an IFontDisp interface
        /// pointer in both directions, not as a System.Drawing.Font.
        /// </summary>
        [ComAliasName("stdole.IFontDisp")]
        [DispId(-512)]
        stdole.IFontDisp Font { [DispId(-512)] [return: MarshalAs(UnmanagedType.Interface)] get; [DispId(-512)] [param: MarshalAs(UnmanagedType.Interface)] set; }
        
        /// <summary>
        /// DispId -513 is the standard DISPID_FORECOLOR, carried as an OLE_COLOR uint in the same
        /// way as BackColor.
        /// </summary>
        [ComAliasName("stdole.OLE_COLOR")]
        [DispId(-513)]
        uint ForeColor { [DispId(-513)] get; [DispId(-513)] set; }
        
        [DispId(5)]
        bool HeaderBorderVisible { [DispId(5)] get; [DispId(5)] set; }
    }
    
    /// <summary>
    /// _ICPRShockTable Interface
    /// </summary>
    [TypeLibType((TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable))]
    [Guid("8232D77B-DC75-464B-9269-34C5A472D971")]
    [ComImport()]
    public interface ICPRShockTable
    {
        
        /// <summary>
        /// Same by-value font assignment as on ICPRHeader, under DISPID_FONT.
        /// </summary>
        [DispId(-512)]
        [TypeLibFunc((TypeLibFuncFlags.FRequestEdit | TypeLibFuncFlags.FBindable))]
        void let_Font([In(), MarshalAs(UnmanagedType.Interface)] [ComAliasName("stdole.IFontDisp")] stdole.IFontDisp ppFont);
        
        /// <summary>
        /// Takes a float height and returns an int row count, both computed by the COM object.
        /// </summary>
        [DispId(51)]
        int CalculateVisibleRows([In()] float fVisibleAreaHeight);
        
        /// <summary>
        /// Takes an int row count and returns a float height; the signatures are the inverse of
        /// CalculateVisibleRows.
        /// </summary>
        [DispId(52)]
        float CalculateRequiredHeight([In()] int lRowCount);
        
        /// <summary>
        /// Hands a shock and pause statistics entity to the control as a COM interface pointer.
        /// </summary>
        [DispId(55)]
        void Load([In(), MarshalAs(UnmanagedType.Interface)] ObroRo.CodeStatDataModel.Entities.CPRShockPauseStatisticsEntity pShocks);
        
        /// <summary>
        /// FNonBrowsable hides this member from type-library browsers but does not stop callers
        /// from invoking it. Both DateTime bounds cross as OLE DATE values.
        /// </summary>
        [DispId(56)]
        [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
        void SetTimelineBounds([In()] System.DateTime start, [In()] System.DateTime end);
    }
    
    /// <summary>
    /// _CPRView Interface
    /// </summary>
    [TypeLibType((TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable))]
    [Guid("850AACEF-E054-4771-9BAA-23CBC1F0E971")]
    [ComImport()]
    public interface ICPRView
    {
        /// <summary>
        /// Dual interface: each DispId below is repeated on both coclasses' extern members.
        /// Changing a number here without changing it there, or the reverse, makes late-bound and
        /// early-bound calls reach different members.
        /// </summary>
        [DispId(51)]
        void LoadReport([In(), MarshalAs(UnmanagedType.Interface)] ObroRo.CodeStatDataModel.Entities.Abstract.IReportEntity pReport);
        
        /// <summary>
        /// Returns the control's int result from printing into the given device context and bounds.
        /// </summary>
        [DispId(54)]
        int PrintOut([In()] int hDC, [In()] ObroRo.Interop.LifenetInterfaceDefs.CPRPrintMode mode, [In()] int left, [In()] int top, [In()] int right, [In()] int bottom);
        
        [DispId(55)]
        void Copy();
        
        [DispId(56)]
        void Refresh();
        
        [DispId(57)]
        void PrintOutHeader([In()] int hDC, [In()] int left, [In()] int top, [In()] int right, [In()] int bottom);
        
        [DispId(59)]
        void SetSummaryMeasurementsValue([In()] ObroRo.Interop.LifenetInterfaceDefs.SummaryMeasurementsItemType type, [In(), MarshalAs(UnmanagedType.Struct)] object value);
        
        [DispId(60)]
        void SetSummaryMeasurementsVisibility([In()] ObroRo.Interop.LifenetInterfaceDefs.SummaryMeasurementsItemType type, bool visibility);
        
        [DispId(61)]
        void SetSummaryMeasurementsCustomItemLabel([MarshalAs(UnmanagedType.BStr)] string label);

        /// <summary>
        /// Clear and Validate take no arguments and return nothing, so any failure reaches the
        /// caller only as a COMException from the HRESULT.
        /// </summary>
        [DispId(76)]
        void Clear();
        
        [DispId(77)]
        void Validate();
        
        [DispId(80)]
        void SuspendLayout();
        
        [DispId(81)]
        void ResumeLayout();
        
        /// <summary>
        /// OLE_COLOR under DISPID_BACKCOLOR, matching both coclasses.
        /// </summary>
        [ComAliasName("stdole.OLE_COLOR")]
        [DispId(-501)]
        uint BackColor { [DispId(-501)] get; [DispId(-501)] set; }
        
        [DispId(1)]
        bool StatisticsTableCommentsVisible { [DispId(1)] get; [DispId(1)] set; }
        
        [DispId(3)]
        System.DateTime CustomInitialRhythmDate { [DispId(3)] get; [DispId(3)] set; }
        
        [DispId(4)]
        string InitialRhythmLabel { [DispId(4)] get; [DispId(4)] set; }
        
        [DispId(5)]
        System.DateTime ReportDate { [DispId(5)] get; [DispId(5)] set; }
        
        [DispId(12)]
        bool PowerOnSuppressed { [DispId(12)] get; [DispId(12)] set; }
        
        [DispId(21)]
        bool DialBoxVisible { [DispId(21)] get; [DispId(21)] set; }
        
        [DispId(22)]
        bool HeaderVisible { [DispId(22)] get; [DispId(22)] set; }
        
        [DispId(25)]
        float QuikViewVertPosition { [DispId(25)] get; }
        
        [DispId(66)]
        ObroRo.Interop.LifenetInterfaceDefs.CPRReportViewMode ReportMode { [DispId(66)] get; [DispId(66)] set; }
        
        [DispId(69)]
        int MaxCommentLinesCount { [DispId(69)] get; [DispId(69)] set; }
        
        [DispId(70)]
        bool ReadOnly { [DispId(70)] get; [DispId(70)] set; }
        
        /// <summary>
        /// Getter only; whether data changed is reported by the control and cannot be reset through
        /// this property.
        /// </summary>
        [DispId(71)]
        bool DataChanged { [DispId(71)] get; }
        
        [DispId(73)]
        ObroRo.Interop.LifenetInterfaceDefs.ETCO2_UNITS EtCO2Units { [DispId(73)] get; [DispId(73)] set; }
        
        [DispId(74)]
        bool TrendVisible { [DispId(74)] get; [DispId(74)] set; }
        
        [DispId(78)]
        bool IsPrintingMode { [DispId(78)] get; [DispId(78)] set; }
        
        [DispId(79)]
        ObroRo.CodeStatDataModel.Entities.Enumerations.CPRAlgorithmResult CPRAlgorithmResult { [DispId(79)] get; }
        
        /// <summary>
        /// Float read and written as-is; any limits on the factor are enforced inside the COM
        /// control.
        /// </summary>
        [DispId(82)]
        float PrintCalibrationFactor { [DispId(82)] get; [DispId(82)] set; }
    }
    
    /// <summary>
    /// _ICPRViewContainer Interface
    /// </summary>
    [TypeLibType((TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable))]
    [Guid("CD2CFCEA-29C5-4CCA-A61C-08CA00802466")]
    [ComImport()]
    public interface ICPRViewContainer
    {
        
        /// <summary>
        /// The container's Refresh is DispId 4, separate from ICPRView.Refresh at 56.
        /// </summary>
        [DispId(4)]
        void Refresh();
        
        [ComAliasName("stdole.OLE_COLOR")]
        [DispId(-501)]
        uint BackColor { [DispId(-501)] get; [DispId(-501)] set; }
        
        /// <summary>
        /// Returned as a late-bound object, so the caller must cast it to the view interface it
        /// needs, which triggers a QueryInterface.
        /// </summary>
        [DispId(1)]
        object CPRView { [DispId(1)] get; }
        
        [DispId(2)]
        int QuikViewVPosition { [DispId(2)] get; }
        
        /// <summary>
        /// ScrollVPosition can be read and set, while QuikViewVPosition only has a getter.
        /// </summary>
        [DispId(3)]
        int ScrollVPosition { [DispId(3)] get; [DispId(3)] set; }
    }
    
    /// <summary>
    /// Pure dispinterface: the source calls these members through IDispatch::Invoke by DispId, so a
    /// sink must keep DispIds 1 to 4. OnNavigate and CalibrationRequest repeat the numbers and
    /// signatures of _ICPRViewEvents.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("FFB182B7-536E-4577-A961-202A7E0617AC")]
    [ComImport()]
    public interface _ICPRViewContainerEvents
    {
        [DispId(1)]
        [PreserveSig()]
        void OnNavigate([In()] System.DateTime deviceDate);
        
        [DispId(2)]
        void CalibrationRequest();
        
        /// <summary>
        /// wParam and lParam arrive as 32-bit ints and are passed through unchanged.
        /// </summary>
        [DispId(3)]
        [PreserveSig()]
        void OnRButtonClick([In()] int wParam, [In()] int lParam);
        
        [DispId(4)]
        [PreserveSig()]
        void OnKeyDown([In()] int wParam, [In()] int lParam);
    }

    /// <exclude/>
    [ComVisible(false)]
    public delegate void _ICPRViewContainerEvents_OnRButtonClickEventHandler([In()] System.Int32 wParam, [In()] System.Int32 lParam);
    /// <exclude/>
    [ComVisible(false)]
    public delegate void _ICPRViewContainerEvents_OnKeyDownEventHandler([In()] System.Int32 wParam, [In()] System.Int32 lParam);
    /// <exclude/>
    [ComVisible(false)]
    public delegate void _ICPRViewContainerEvents_OnNavigateEventHandler([In()] System.DateTime deviceDate);
    /// <exclude/>
    [ComVisible(false)]
    public delegate void _ICPRViewContainerEvents_CalibrationRequestEventHandler();

    /// <summary>
    /// _ICPRViewEvents Interface
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("E4C1E25E-B992-4F3D-B061-BF0BB3FF8645")]
    [ComImport()]
    public interface _ICPRViewEvents
    {
        
        /// <summary>
        /// Called by the COM source on every advised sink with the device date; DispId 1 must match
        /// the source's numbering.
        /// </summary>
        [DispId(1)]
        [PreserveSig()]
        void OnNavigate([In()] System.DateTime deviceDate);
        
        /// <summary>
        /// Takes no arguments and has no PreserveSig, unlike OnNavigate.
        /// </summary>
        [DispId(2)]
        void CalibrationRequest();
    }
    /// <exclude/>
    [ComVisible(false)]
    public delegate void _ICPRViewEvents_OnNavigateEventHandler([In()] System.DateTime deviceDate);
    /// <exclude/>
    [ComVisible(false)]
    public delegate void _ICPRViewEvents_CalibrationRequestEventHandler();
    
    /// <summary>
    /// CPRViewIntervals coclass interface
    /// </summary>
    [Guid("850AACEF-E054-4771-9BAA-23CBC1F0E971")]
    [CoClass(typeof(CPRViewIntervalsClass))]
    [ComImport()]
    public interface CPRViewIntervals : ICPRView, _ICPRViewEvents_Event
    {
    }
    
    /// <summary>
    /// CPRViewOneMinute coclass interface
    /// </summary>
    [Guid("850AACEF-E054-4771-9BAA-23CBC1F0E971")]
    [CoClass(typeof(CPRViewOneMinuteClass))]
    [ComImport()]
    public interface CPRViewOneMinute : ICPRView, _ICPRViewEvents_Event
    {
    }
    
    /// <summary>
    /// Managed view of the _ICPRViewEvents events; the runtime serves it through
    /// _ICPRViewEvents_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(_ICPRViewEvents), typeof(_ICPRViewEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _ICPRViewEvents_Event
    {
        
        /// <summary>
        /// Adding or removing a handler runs the matching accessor on
        /// _ICPRViewEvents_EventProvider.
        /// </summary>
        event _ICPRViewEvents_OnNavigateEventHandler OnNavigate;
        
        /// <summary>
        /// The same provider serves both events, but each handler gets its own sink.
        /// </summary>
        event _ICPRViewEvents_CalibrationRequestEventHandler CalibrationRequest;
    }
    
    /// <summary>
    /// One sink is advised per added handler; only its one delegate is set.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _ICPRViewEvents_SinkHelper : _ICPRViewEvents
    {
        
        /// <summary>
        /// The provider's add accessor sets exactly one of these two delegate fields on each sink;
        /// the other stays null.
        /// </summary>
        public _ICPRViewEvents_OnNavigateEventHandler m_OnNavigateDelegate;
        
        public _ICPRViewEvents_CalibrationRequestEventHandler m_CalibrationRequestDelegate;
        
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise. Unadvise and Dispose pass it back to detach
        /// this sink; it stays 0 until the sink is advised.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Internal, so only code in this assembly, such as the provider, creates sinks.
        /// </summary>
        internal _ICPRViewEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnNavigateDelegate = null;
            m_CalibrationRequestDelegate = null;
        }
        
        /// <summary>
        /// The source calls both methods on every advised sink. The null check makes a sink set up
        /// for CalibrationRequest ignore OnNavigate calls, and the reverse.
        /// </summary>
        public void OnNavigate(System.DateTime deviceDate)
        {
            if (m_OnNavigateDelegate != null)
            {
                m_OnNavigateDelegate(deviceDate);
            }
        }
        
        /// <summary>
        /// Same null check: a sink advised for OnNavigate ignores this call.
        /// </summary>
        public void CalibrationRequest()
        {
            if (m_CalibrationRequestDelegate != null)
            {
                m_CalibrationRequestDelegate();
            }
        }
    }
    
    /// <summary>
    /// Owns the connection to the COM source for both events. It is guarded by lock(this) so that
    /// add, remove and Dispose cannot interleave.
    /// </summary>
    internal sealed class _ICPRViewEvents_EventProvider : _ICPRViewEvents_Event, IDisposable
    {
        
        /// <summary>
        /// Weak reference, so the provider does not keep the COM container alive. false means it
        /// does not track resurrection.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        
        /// <summary>
        /// Sinks currently advised, in order of addition. It is null before the first add and again
        /// after the last remove or Dispose.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Set together with m_aEventSinkHelpers; when one is null, the other is too.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Casting at construction makes a container without IConnectionPointContainer throw
        /// InvalidCastException here, not at the first subscription.
        /// </summary>
        public _ICPRViewEvents_EventProvider(object container)
        {
            m_wkConnectionPointContainer = new WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container, false);
        }
        
        /// <summary>
        /// Runs only from Advise under the lock. Target must still be alive when the first handler
        /// is attached.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
            // Asks for the connection point of the _ICPRViewEvents IID, the interface the sinks
            // implement.
            Guid iid = typeof(_ICPRViewEvents).GUID;
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            // A fresh list on each Init, because Unadvise and Dispose set it to null.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        private void Advise(_ICPRViewEvents_SinkHelper sinkHelper)
        {
            // Serializes Advise against Unadvise and Dispose on the same provider.
            lock (this)
            {
                // Creates the connection point on the first subscription, or again after the last
                // sink has been removed.
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                int cookie;
                // If Advise throws, the sink is never added to the list, so no cookie is kept for
                // it.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
        }
        
        /// <summary>
        /// Finds the first sink that match accepts, unadvises it and stops. A handler added twice
        /// needs two removals.
        /// </summary>
        private void Unadvise(Predicate<_ICPRViewEvents_SinkHelper> match)
        {
            lock (this)
            {
                // Removing when nothing is advised, such as before any add or after Dispose, does
                // nothing.
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                foreach (_ICPRViewEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                {
                    if (match(sinkHelper))
                    {
                        // The list is changed during the foreach, so the return below must follow
                        // at once; continuing the loop after Remove would throw from the
                        // enumerator.
                        m_aEventSinkHelpers.Remove(sinkHelper);
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        // When the last sink goes, the connection point is released and both
                        // fields are cleared, so the next add runs Init again.
                        if (m_aEventSinkHelpers.Count == 0)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        return;
                    }
                }
            }
        }
        
        public event _ICPRViewEvents_OnNavigateEventHandler OnNavigate
        {
            add
            {
                // Each add creates a new sink. Adding the same handler twice advises two sinks, so
                // it fires twice per event.
                Advise(new _ICPRViewEvents_SinkHelper { m_OnNavigateDelegate = value });
            }
            remove
            {
                // Matches by delegate Equals and skips sinks set up for the other event, whose
                // field is null.
                Unadvise(sinkHelper => sinkHelper.m_OnNavigateDelegate != null && sinkHelper.m_OnNavigateDelegate.Equals(value));
            }
        }
        
        public event _ICPRViewEvents_CalibrationRequestEventHandler CalibrationRequest
        {
            add
            {
                // Same one-sink-per-handler pattern as OnNavigate, with only the calibration
                // delegate set.
                Advise(new _ICPRViewEvents_SinkHelper { m_CalibrationRequestDelegate = value });
            }
            remove
            {
                Unadvise(sinkHelper => sinkHelper.m_CalibrationRequestDelegate != null && sinkHelper.m_CalibrationRequestDelegate.Equals(value));
            }
        }
        
        /// <summary>
        /// Detaches every remaining sink and releases the connection point. A second call finds
        /// m_ConnectionPoint null and does nothing.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    // The list is non-null here because Advise and Unadvise set and clear both
                    // fields together.
                    foreach (_ICPRViewEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                    {
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    // After release, a later add reconnects through Init, provided the weakly
                    // referenced container still exists.
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
}

#pragma warning restore 1591
