/*
 * Managed declarations for a COM twelve-lead view control: its dual incoming interface, its
 * creatable class, its outgoing event interface, and the code that turns those COM events into
 * .NET delegates. Calls on TwelveLeadViewCtrlClass members have no managed body; the runtime
 * forwards them to the COM object by interface member or dispatch id. Events flow the other way.
 * Subscribing through _DTwelveLeadViewEvents_Event reaches _DTwelveLeadViewEvents_EventProvider,
 * which finds the control's connection point and advises one _DTwelveLeadViewEvents_SinkHelper per
 * handler. It keeps each sink, with its cookie, in one list shared by all four events; removing
 * the last sink or calling Dispose unadvises and releases the connection point.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections;
namespace ObroRo.Interop.LifeNetTwelveLeadViewCtrl
{
    /// <summary>
    /// Object that the COM event source calls back: it implements the event interface and forwards
    /// each call to a delegate field. FHidden hides it from type-library browsers, and
    /// ClassInterfaceType.None means no class interface is generated, so COM sees it only through
    /// _DTwelveLeadViewEvents. Each instance serves a single handler: the provider fills just one
    /// delegate field per sink, so the other three stay null and that sink ignores their events.
    /// </summary>
    [
    System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)
    ]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class
    _DTwelveLeadViewEvents_SinkHelper : _DTwelveLeadViewEvents
    {
        /// <summary>
        /// Written only by add_LButtonUp. remove_LButtonUp compares it with Equals to find the sink
        /// to unadvise.
        /// </summary>
        public _DTwelveLeadViewEvents_LButtonUpEventHandler
               m_LButtonUpDelegate;
        /// <summary>
        /// Written only by add_RButtonUp and matched by remove_RButtonUp, in the same way as the
        /// left-button field.
        /// </summary>
        public _DTwelveLeadViewEvents_RButtonUpEventHandler
               m_RButtonUpDelegate;
        /// <summary>
        /// Written only by add_CalibrationRequest and matched by remove_CalibrationRequest.
        /// </summary>
        public _DTwelveLeadViewEvents_CalibrationRequestEventHandler
               m_CalibrationRequestDelegate;
        /// <summary>
        /// Written only by add_KeyDown and matched by remove_KeyDown; it receives both event
        /// arguments exactly as the sink got them.
        /// </summary>
        public _DTwelveLeadViewEvents_KeyDownEventHandler
               m_KeyDownDelegate;
        /// <summary>
        /// Token that IConnectionPoint.Advise returned for this sink. Unadvise needs this exact
        /// value, so nothing may change it after the provider stores it.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// Invoked by the COM source for dispatch id 1. The null check matters because a sink is
        /// advised before its delegate is assigned, and in each sink three of the four delegates
        /// stay null; an event that meets a null field is dropped without error.
        /// </summary>
        public void LButtonUp()
        {
            if (m_LButtonUpDelegate != null)
                m_LButtonUpDelegate();
        }
        /// <summary>
        /// Dispatch id 2: forwards to the handler when one is present and otherwise returns at
        /// once.
        /// </summary>
        public void RButtonUp()
        {
            if (m_RButtonUpDelegate != null)
                m_RButtonUpDelegate();
        }
        /// <summary>
        /// Dispatch id 3. It has no arguments, and like the others it returns nothing to the
        /// control.
        /// </summary>
        public void CalibrationRequest()
        {
            if (m_CalibrationRequestDelegate != null)
                m_CalibrationRequestDelegate();
        }
        /// <summary>
        /// Dispatch id 4. Both arguments arrive as objects marshalled from VARIANTs and are passed
        /// on with no inspection or conversion.
        /// </summary>
        public void KeyDown(object a, object b)
        {
            if (m_KeyDownDelegate != null)
                m_KeyDownDelegate(a, b);
        }

        /// <summary>
        /// Internal, so only code in this assembly, the event provider, creates sinks. A new sink
        /// has cookie 0 and no handlers; the provider sets the cookie and one delegate right after
        /// Advise.
        /// </summary>
        internal _DTwelveLeadViewEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_LButtonUpDelegate = null;
            m_RButtonUpDelegate = null;
            m_CalibrationRequestDelegate = null;
            m_KeyDownDelegate = null;
        }
    }
    /// <summary>
    /// Outgoing interface of the control, declared dispatch-only. The COM object calls these
    /// members through IDispatch::Invoke with the dispatch ids below, so it is those ids, not the
    /// names or the member order, that must match the control.
    /// </summary>
    [
    System.Runtime.InteropServices.ComImport(), Guid("4EA3CC93-0385-4F4C-A7E3-DB2E8D78CA5C"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DTwelveLeadViewEvents
    {
        /// <summary>
        /// PreserveSig keeps the signature exactly as declared, so no HRESULT is turned into an
        /// exception on these callbacks.
        /// </summary>
        [DispId(0x1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void LButtonUp();
        
        [DispId(0x2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void RButtonUp();
        
        [DispId(0x3), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void CalibrationRequest();
        
        /// <summary>
        /// UnmanagedType.Struct on an object parameter marshals it as a VARIANT. The managed side
        /// gets whatever boxed value the control put in each VARIANT, and either one may be null.
        /// </summary>
        [DispId(0x4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void KeyDown([
        MarshalAs(UnmanagedType.Struct)] 
        object vntChar, [
        MarshalAs(UnmanagedType.Struct)] 
        object vntFlag);
    }
    /// <summary>
    /// Delegate types for the four events, one for each source method with the same parameters.
    /// ComVisible(false) keeps them out of anything exported to COM, since only managed handlers
    /// use them.
    /// </summary>
    [
    ComVisible(false)
    ]
    public delegate void
      _DTwelveLeadViewEvents_LButtonUpEventHandler();
    
    [
    ComVisible(false)
    ]
    public delegate void
    _DTwelveLeadViewEvents_RButtonUpEventHandler();
    
    [
    ComVisible(false)
    ]
    public delegate

    void _DTwelveLeadViewEvents_CalibrationRequestEventHandler();
    /// <summary>
    /// Repeats the VARIANT marshalling of the source method, so a handler sees the same two objects
    /// that the sink received.
    /// </summary>
    [
    ComVisible(false)
    ]
    public delegate

    void _DTwelveLeadViewEvents_KeyDownEventHandler([
    MarshalAs(UnmanagedType.Struct)] 
    object vntChar, [
    MarshalAs(UnmanagedType.Struct)] 
    object vntFlag);
    /// <summary>
    /// Incoming interface of the control. With no InterfaceType attribute the default applies, and
    /// the interface is dual: callers reach members through the vtable in declaration order or
    /// through IDispatch by the DispId on each member. FDual and FDispatchable record this as
    /// type-library flags. Vtable calls depend on slot order, so members here must keep the order
    /// and signatures of the control's own interface.
    /// </summary>
    [
    System.Runtime.InteropServices.ComImport(),
    TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual
     | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable),
    System.Runtime.InteropServices.Guid("B173D81F-E8B5-4748-9E81-F850A01AB77F")
    ]
    public interface ITwelveLeadViewCtrl
    {
        /// <summary>
        /// Dispatch id 200. The InternalCall and Runtime flags mean the runtime supplies the body,
        /// a call into the COM object.
        /// </summary>
        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(200),
        ]
        void Refresh();

        /// <summary>
        /// The argument reaches the control as an IDispatch pointer. [In] means nothing is
        /// marshalled back after the call.
        /// </summary>
        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(201),
        ]
        void LoadPDO(
            [
            In,
            MarshalAs(UnmanagedType.IDispatch)]
        object obj);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(202),
        ]
        void Copy();

        /// <summary>
        /// Takes a device-context handle and a rectangle, all as 32-bit ints, in the order top,
        /// left, bottom, right. For example, PrintOut(hdc, 10, 20, 110, 220) means top 10, left 20,
        /// bottom 110, right 220, not the usual left-top-right-bottom order.
        /// </summary>
        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(203),
        ]
        void PrintOut(
            [In] int hDC, 
            [In] int top, 
            [In]int left,
            [In]int bottom, 
            [In]int right);

        /// <summary>
        /// GetFilter (1101) and SetFilter (1102) form a get/set pair keyed by Lead_Type, so each
        /// lead type carries its own Filter_ID value.
        /// </summary>
        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(1101),
        ]
        ObroRo.Interop.LifenetInterfaceDefs.Filter_ID GetFilter(
            [In]ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(1102),
        ]
        void SetFilter(
            [In]ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type, 
            [In]ObroRo.Interop.LifenetInterfaceDefs.Filter_ID newVal);

        /// <summary>
        /// Returns an OLE_COLOR held as a plain uint. When the high byte is 0, the low three bytes
        /// hold red, green and blue starting from the least significant byte, so pure red is
        /// 0x000000FF and pure blue is 0x00FF0000. ComAliasName only records the alias.
        /// </summary>
        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(1201),
        ]
        [return: ComAliasName("stdole.OLE_COLOR")]
        uint GetTraceColor(
            [In]ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type);

        /// <summary>
        /// Pairs with GetTraceColor (1201): it sets the trace color for one lead type, using the
        /// same OLE_COLOR layout.
        /// </summary>
        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(1202),
        ]
        void SetTraceColor(
            [In]ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type, 
            [In, ComAliasName("stdole.OLE_COLOR")] uint newVal);

        /// <summary>
        /// Print counterpart of GetTraceColor, with its own dispatch id pair 1241/1242 and the same
        /// per-lead key and color layout.
        /// </summary>
        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(1241),
        ]
        [return: ComAliasName("stdole.OLE_COLOR")]
        uint GetPrintTraceColor(
            [In]ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(1242),
        ]
        void SetPrintTraceColor(
            [In]ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type, 
            [In, ComAliasName("stdole.OLE_COLOR")] uint newVal);

        /// <summary>
        /// -500, -501 and -513 are the OLE stock-property dispatch ids for AutoSize, BackColor and
        /// ForeColor. The same id sits on the property and on each accessor; dispatch tells get
        /// from set by the invoke flags, not by the id.
        /// </summary>
        [DispId(-500)]
        bool AutoSize
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-500)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-500)]
            set;
        }

        /// <summary>
        /// Stock ForeColor, an OLE_COLOR carried as uint, so a value such as 0x00FFFFFF for white
        /// crosses unchanged.
        /// </summary>
        [DispId(-513)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint ForeColor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-513)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-513)]
            set;
        }

        [DispId(-501)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint BackColor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-501)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-501)]
            set;
        }

        /// <summary>
        /// Custom properties start at dispatch id 100 and each uses one id for get and set.
        /// Changing an id breaks late-bound callers even when the vtable still matches.
        /// </summary>
        [DispId(100)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint GridColor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(100)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(100)]
            set;
        }

        /// <summary>
        /// Type and Format use enums from LifenetInterfaceDefs. The managed side passes any value
        /// as its underlying integer with no range check, so the control alone decides what a value
        /// outside the declared members does.
        /// </summary>
        [DispId(101)]
        ObroRo.Interop.LifenetInterfaceDefs.TwelveLeadType Type
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(101)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(101)]
            set;
        }

        [DispId(102)]
        ObroRo.Interop.LifenetInterfaceDefs.TwelveLeadFormat Format
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(102)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(102)]
            set;
        }

        [DispId(103)]
        bool ShowName
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(103)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(103)]
            set;
        }

        [DispId(104)]
        bool ShowInterpretations
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(104)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(104)]
            set;
        }

        [DispId(105)]
        bool ShowJustifications
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(105)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(105)]
            set;
        }

        /// <summary>
        /// A double with no range enforced on the managed side; any value is handed to the control
        /// as is.
        /// </summary>
        [DispId(106)]
        double DateTimeAdjustment
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(106)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(106)]
            set;
        }

        /// <summary>
        /// A float passed straight through; zero or negative values are not filtered before they
        /// reach the control.
        /// </summary>
        [DispId(107)]
        float ZoomFactor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(107)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(107)]
            set;
        }

        [DispId(108)]
        ObroRo.Interop.LifenetInterfaceDefs.SweepSpeed SweepSpeed
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(108)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(108)]
            set;
        }

        [DispId(109)]
        bool FineGrid
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(109)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(109)]
            set;
        }

        /// <summary>
        /// Print colors 121 to 123 mirror ForeColor, BackColor and GridColor for printed output and
        /// use the same OLE_COLOR layout.
        /// </summary>
        [DispId(121)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint PrintForeColor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(121)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(121)]
            set;
        }

        [DispId(122)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint PrintBackColor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(122)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(122)]
            set;
        }

        [DispId(123)]
        [ComAliasName("stdole.OLE_COLOR")]
        uint PrintGridColor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(123)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(123)]
            set;
        }

        /// <summary>
        /// Dispatch id 221 lies outside the 100-series used by the other custom properties; like
        /// them, it must match the control's id.
        /// </summary>
        [DispId(221)]
        bool ShowWatermark
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(221)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(221)]
            set;
        }
    }
    internal sealed partial class _DTwelveLeadViewEvents_EventProvider : _DTwelveLeadViewEvents_Event, IDisposable
    {
        /// <summary>
        /// Binds lazily to the control's connection point. The add_ methods call it under the lock
        /// whenever m_ConnectionPoint is null, which happens on the first subscription and again
        /// after the last removal has released the point. Each call also starts a new, empty sink
        /// list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp = null;
            // Outgoing-interface id to look up, built from the 16 bytes that the Guid(byte[])
            // constructor takes; in that layout the first four, next two and next two bytes are
            // read little-endian.
            Guid tmpId = new System.Guid(new byte[]{0x93, 0xcc, 0xa3, 0x4e, 0x85, 0x3, 0x4c, 0x4f, 0xa7, 0xe3, 0xdb, 0x2e, 0x8d, 0x78, 0xca, 0x5c});
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)m_wkConnectionPointContainer.Target).FindConnectionPoint(ref tmpId, out tmp);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)tmp;
            // Any earlier list was discarded when the last sink was removed, so starting empty
            // matches the state of the connection point.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each subscription gets its own sink and its own Advise, so the same handler added twice
        /// gets two sinks and runs twice for each event. lock(this) serialises this with the remove
        /// methods and Finalize, which share m_ConnectionPoint and the list.
        /// </summary>
        public void add_LButtonUp(_DTwelveLeadViewEvents_LButtonUpEventHandler handler)
        {
            lock(this)
            {
            if (m_ConnectionPoint == null)
            {
                Init();
            }
            _DTwelveLeadViewEvents_SinkHelper eventSink = new _DTwelveLeadViewEvents_SinkHelper();
            Int32 cookie = 0;
            // Advise happens before the delegate is set. An event fired in that gap meets a null
            // field in the sink and is dropped. If Advise throws, the sink is never added to the
            // list.
            m_ConnectionPoint.Advise(eventSink, out cookie);
            // The cookie is saved on the sink, because it is the only way for remove or Finalize
            // to unadvise this sink later.
            eventSink.m_dwCookie = cookie;
            eventSink.m_LButtonUpDelegate = handler;
            // This one list holds sinks for all four events, in subscription order.
            m_aEventSinkHelpers.Add(eventSink);
        }
        }

        /// <summary>
        /// Scans the sinks in order and removes only the first one whose left-button delegate
        /// Equals the handler. Sinks for other events are skipped because their field is null. An
        /// unknown handler, or a list that is null because nothing is subscribed, leaves everything
        /// unchanged.
        /// </summary>
        public void remove_LButtonUp(_DTwelveLeadViewEvents_LButtonUpEventHandler handler)
        {
            lock (this){
            if (m_aEventSinkHelpers != null)
            {
                Int32 i, cnt;
                i = 0;
                // cnt is the count before removal and is never updated. The loop ends with break
                // right after RemoveAt, so the stale count is never used as an index.
                cnt = m_aEventSinkHelpers.Count;
                while (i < cnt)
                {
                    _DTwelveLeadViewEvents_SinkHelper eventSink = (_DTwelveLeadViewEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if ((eventSink.m_LButtonUpDelegate != null) && (eventSink.m_LButtonUpDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        // cnt <= 1 means the removed sink was the only one for any event. Example:
                        // two LButtonUp handlers and one KeyDown handler give cnt 3, and the
                        // connection stays. After two of them are removed, the last removal sees
                        // cnt 1, releases the point and nulls the list, so the next add_ call runs
                        // Init again.
                        if (cnt <= 1)
                        {
                            // ReleaseComObject drops this wrapper's reference to the connection
                            // point. Setting both fields to null right after keeps later calls
                            // from using the released wrapper.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    i++;
                }
            }
        }
        }

        /// <summary>
        /// Same steps as add_LButtonUp, but it fills m_RButtonUpDelegate. It shares the one
        /// connection point and list with the other events.
        /// </summary>
        public void add_RButtonUp(_DTwelveLeadViewEvents_RButtonUpEventHandler handler)
        {
            lock(this)
            {
            if (m_ConnectionPoint == null)
            {
                Init();
            }
            _DTwelveLeadViewEvents_SinkHelper eventSink = new _DTwelveLeadViewEvents_SinkHelper();
            Int32 cookie = 0;
            m_ConnectionPoint.Advise(eventSink, out cookie);
            eventSink.m_dwCookie = cookie;
            eventSink.m_RButtonUpDelegate = handler;
            m_aEventSinkHelpers.Add(eventSink);
        }
        }

        /// <summary>
        /// Mirror of remove_LButtonUp, matching on m_RButtonUpDelegate. The release check still
        /// counts sinks of all four events.
        /// </summary>
        public void remove_RButtonUp(_DTwelveLeadViewEvents_RButtonUpEventHandler handler)
        {
            lock (this){
            if (m_aEventSinkHelpers != null)
            {
                Int32 i, cnt;
                i = 0;
                cnt = m_aEventSinkHelpers.Count;
                while (i < cnt)
                {
                    _DTwelveLeadViewEvents_SinkHelper eventSink = (_DTwelveLeadViewEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if ((eventSink.m_RButtonUpDelegate != null) && (eventSink.m_RButtonUpDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        if (cnt <= 1)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    i++;
                }
            }
        }
        }

        /// <summary>
        /// Same steps as the other add_ methods, storing the handler in
        /// m_CalibrationRequestDelegate of a new, separately advised sink.
        /// </summary>
        public void add_CalibrationRequest(_DTwelveLeadViewEvents_CalibrationRequestEventHandler handler)
        {
            lock(this)
            {
            if (m_ConnectionPoint == null)
            {
                Init();
            }
            _DTwelveLeadViewEvents_SinkHelper eventSink = new _DTwelveLeadViewEvents_SinkHelper();
            Int32 cookie = 0;
            m_ConnectionPoint.Advise(eventSink, out cookie);
            eventSink.m_dwCookie = cookie;
            eventSink.m_CalibrationRequestDelegate = handler;
            m_aEventSinkHelpers.Add(eventSink);
        }
        }

        /// <summary>
        /// Finds the first sink whose calibration delegate Equals the handler, unadvises it, and
        /// releases the connection point only if it was the last sink of any kind.
        /// </summary>
        public void remove_CalibrationRequest(_DTwelveLeadViewEvents_CalibrationRequestEventHandler handler)
        {
            lock (this){
            if (m_aEventSinkHelpers != null)
            {
                Int32 i, cnt;
                i = 0;
                cnt = m_aEventSinkHelpers.Count;
                while (i < cnt)
                {
                    _DTwelveLeadViewEvents_SinkHelper eventSink = (_DTwelveLeadViewEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if ((eventSink.m_CalibrationRequestDelegate != null) && (eventSink.m_CalibrationRequestDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        if (cnt <= 1)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    i++;
                }
            }
        }
        }

        /// <summary>
        /// Same steps again for KeyDown. The sink later forwards both VARIANT arguments to this
        /// handler.
        /// </summary>
        public void add_KeyDown(_DTwelveLeadViewEvents_KeyDownEventHandler handler)
        {
            lock(this)
            {
            if (m_ConnectionPoint == null)
            {
                Init();
            }
            _DTwelveLeadViewEvents_SinkHelper eventSink = new _DTwelveLeadViewEvents_SinkHelper();
            Int32 cookie = 0;
            m_ConnectionPoint.Advise(eventSink, out cookie);
            eventSink.m_dwCookie = cookie;
            eventSink.m_KeyDownDelegate = handler;
            m_aEventSinkHelpers.Add(eventSink);
        }
        }

        /// <summary>
        /// Mirror of the other remove methods, matching on m_KeyDownDelegate. Removing a handler
        /// that was never added does nothing.
        /// </summary>
        public void remove_KeyDown(_DTwelveLeadViewEvents_KeyDownEventHandler handler)
        {
            lock (this){
            if (m_aEventSinkHelpers != null)
            {
                Int32 i, cnt;
                i = 0;
                cnt = m_aEventSinkHelpers.Count;
                while (i < cnt)
                {
                    _DTwelveLeadViewEvents_SinkHelper eventSink = (_DTwelveLeadViewEvents_SinkHelper)m_aEventSinkHelpers[i];
                    if ((eventSink.m_KeyDownDelegate != null) && (eventSink.m_KeyDownDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                        if (cnt <= 1)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    i++;
                }
            }
        }
        }

        /// <summary>
        /// Weak, so the provider does not keep the control's wrapper alive. Init reads Target each
        /// time it has to bind.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// All advised sinks of every event. It is null before the first add and after the last
        /// removal, and non-null whenever m_ConnectionPoint is non-null, because both are set and
        /// cleared together.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not bound. The add_ methods test it to decide on Init, and Finalize tests it
        /// before it unadvises.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// The cast throws InvalidCastException when the container does not implement
        /// IConnectionPointContainer. The connection point lookup happens only on the first
        /// subscription, not here.
        /// </summary>
        public _DTwelveLeadViewEvents_EventProvider(object container)
        {
            m_wkConnectionPointContainer = new System.WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container);
        }

        /// <summary>
        /// Explicit implementations route += and -= on the event interface to the add_ and remove_
        /// methods above.
        /// </summary>
        event _DTwelveLeadViewEvents_LButtonUpEventHandler _DTwelveLeadViewEvents_Event.LButtonUp { add { add_LButtonUp(value); } remove { remove_LButtonUp(value); } }
        event _DTwelveLeadViewEvents_RButtonUpEventHandler _DTwelveLeadViewEvents_Event.RButtonUp { add { add_RButtonUp(value); } remove { remove_RButtonUp(value); } }
        event _DTwelveLeadViewEvents_CalibrationRequestEventHandler _DTwelveLeadViewEvents_Event.CalibrationRequest { add { add_CalibrationRequest(value); } remove { remove_CalibrationRequest(value); } }
        event _DTwelveLeadViewEvents_KeyDownEventHandler _DTwelveLeadViewEvents_Event.KeyDown { add { add_KeyDown(value); } remove { remove_KeyDown(value); } }

        /// <summary>
        /// Under the lock, unadvises every remaining sink with its stored cookie and then releases
        /// the connection point. It does nothing when m_ConnectionPoint is null. The list and
        /// fields are left as they are.
        /// </summary>
        private void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_DTwelveLeadViewEvents_SinkHelper eventSink in m_aEventSinkHelpers)
                    {
                        m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
        }

        /// <summary>
        /// Runs the same cleanup, then GC.SuppressFinalize takes the object off the finalization
        /// queue.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// Creatable class whose Guid serves as the class id for creation. ComSourceInterfaces names
    /// the source interface as a list in which null characters separate and end the names, and the
    /// runtime uses it to link this class's events to the event provider. Every member is extern,
    /// with a runtime-supplied body that calls the COM object.
    /// </summary>
    [
    ComImport(),
    Guid("50714438-1C5C-499F-84FF-9F9728C1C52F"),
    ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None),
    TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate),
    ComSourceInterfaces("ObroRo.Interop.LifeNetTwelveLeadViewCtrl._DTwelveLeadViewEvents\0\0")
    ]
    public class TwelveLeadViewCtrlClass : ITwelveLeadViewCtrl, TwelveLeadViewCtrl,
            _DTwelveLeadViewEvents_Event,
            LifenetInterfaceDefs.IViewerPrintOut, 
            LifenetInterfaceDefs.IConfigurableViewer
    {
        /// <summary>
        /// Members matching ITwelveLeadViewCtrl repeat its dispatch ids, so late-bound and
        /// early-bound calls reach the same control member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(200)]
        public virtual extern void Refresh();

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(201)
        ]
        public virtual extern void LoadPDO(
            [
            In,
            MarshalAs(UnmanagedType.IDispatch)] 
        object obj);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(202)
        ]
        public virtual extern void Copy();

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(203)
        ]
        public virtual extern void PrintOut(
            [In]int hDC, 
            [In]int top,
            [In]int left, 
            [In]int bottom, 
            [In]int right);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(1101)
        ]
        public virtual extern ObroRo.Interop.LifenetInterfaceDefs.Filter_ID 
            GetFilter(
                [In]ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(1102)
        ]
        public virtual extern void SetFilter(
            [In]ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type,
            [In]ObroRo.Interop.LifenetInterfaceDefs.Filter_ID newVal);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(1201)
        ]
        [return: ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint GetTraceColor(
              [In]ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(1202)
        ]
        public virtual extern void SetTraceColor(
            [In]ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type, 
            [In, ComAliasName("stdole.OLE_COLOR")] uint newVal);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(1241)
        ]
        [return: ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint GetPrintTraceColor(
            [In]ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime),
        DispId(1242)
        ]
        public virtual extern void SetPrintTraceColor(
            [In]ObroRo.Interop.LifenetInterfaceDefs.Lead_Type Type, 
            [In,
            ComAliasName("stdole.OLE_COLOR")]
        uint newVal);

        /// <summary>
        /// BeginPrinting, PrintPage and EndPrinting carry no DispId, so calls are routed through
        /// the implemented interface that declares them. They take the device context as int and
        /// the rectangle in the same top, left, bottom, right order as PrintOut. The managed side
        /// enforces no call order among them.
        /// </summary>
        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int BeginPrinting([In]int hDC, [In]int top, [In]int left, [In]int bottom, [In]int right);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void PrintPage([In]int hDC, [In]int nPage);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void EndPrinting([In]int hDC);

        /// <summary>
        /// SpecialName marks these get_ methods as accessor-shaped in metadata, the form a property
        /// getter takes.
        /// </summary>
        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern UInt16 get_Columns();

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern UInt16 get_Rows();

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern LifenetInterfaceDefs.PrintPageSequence get_PageSequence();

        /// <summary>
        /// Renderer-based variants of the printing trio. The renderer is passed as a raw IUnknown,
        /// so any COM object crosses without a type check here.
        /// </summary>
        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int BeginPrintingOnIGraphics(
            [In, MarshalAs(UnmanagedType.IUnknown)] object pIRenderer, 
            [In]int top, 
            [In]int left, 
            [In]int bottom, 
            [In]int right);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void PrintPageOnIGraphics(
            [In, MarshalAs(UnmanagedType.IUnknown)] object pIRenderer, [In]int nPage);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void EndPrintingOnIGraphics([In, MarshalAs(UnmanagedType.IUnknown)] object pIRenderer);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern int get_PageWidth();

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), SpecialName]
        public virtual extern int get_PageHeight();

        /// <summary>
        /// Configuration and color-scheme objects also go across as IUnknown, and the control alone
        /// decides whether it accepts them.
        /// </summary>
        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)
        ]
        public virtual extern void SetConfiguration([In, MarshalAs(UnmanagedType.IUnknown)] object Configuration);

        [
        MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetColorScheme([In, MarshalAs(UnmanagedType.IUnknown)] object colorScheme);

        /// <summary>
        /// Properties are declared again on the class with the same DispIds as the interface, and
        /// each accessor is an extern call into the control.
        /// </summary>
        [DispId(-500)]
        public virtual extern bool AutoSize
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-500)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-500)]
            set;
        }

        [DispId(-513)]
        [ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint ForeColor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-513)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-513)]
            set;
        }

        [DispId(-501)]
        [ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint BackColor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-501)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-501)]
            set;
        }

        [DispId(100)]
        [ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint GridColor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(100)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(100)]
            set;
        }

        [DispId(101)]
        public virtual extern ObroRo.Interop.LifenetInterfaceDefs.TwelveLeadType Type
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(101)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(101)]
            set;
        }

        [DispId(102)]
        public virtual extern ObroRo.Interop.LifenetInterfaceDefs.TwelveLeadFormat Format
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(102)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(102)]
            set;
        }

        [DispId(103)]
        public virtual extern bool ShowName
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(103)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(103)]
            set;
        }

        [DispId(104)]
        public virtual extern bool ShowInterpretations
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(104)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(104)]
            set;
        }

        [DispId(105)]
        public virtual extern bool ShowJustifications
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(105)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(105)]
            set;
        }

        [DispId(106)]
        public virtual extern double DateTimeAdjustment
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(106)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(106)]
            set;
        }

        [DispId(107)]
        public virtual extern float ZoomFactor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(107)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(107)]
            set;
        }

        [DispId(108)]
        public virtual extern ObroRo.Interop.LifenetInterfaceDefs.SweepSpeed SweepSpeed
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(108)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(108)]
            set;
        }

        [DispId(109)]
        public virtual extern bool FineGrid
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(109)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(109)]
            set;
        }

        [DispId(121)]
        [ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint PrintForeColor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(121)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(121)]
            set;
        }

        [DispId(122)]
        [ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint PrintBackColor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(122)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(122)]
            set;
        }

        [DispId(123)]
        [ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint PrintGridColor
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(123)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(123)]
            set;
        }

        [DispId(221)]
        public virtual extern bool ShowWatermark
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(221)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(221)]
            set;
        }

        /// <summary>
        /// Subscribing to these extern events goes through the event interface, where the provider
        /// advises a new sink for each handler.
        /// </summary>
        public virtual extern event _DTwelveLeadViewEvents_LButtonUpEventHandler LButtonUp;

        public virtual extern event _DTwelveLeadViewEvents_RButtonUpEventHandler RButtonUp;

        public virtual extern event _DTwelveLeadViewEvents_CalibrationRequestEventHandler CalibrationRequest;

        public virtual extern event _DTwelveLeadViewEvents_KeyDownEventHandler KeyDown;
    }

    /// <summary>
    /// Coclass interface: it carries the Guid of ITwelveLeadViewCtrl, and creating it creates
    /// TwelveLeadViewCtrlClass.
    /// </summary>
    [
    ComImport(),
    Guid("B173D81F-E8B5-4748-9E81-F850A01AB77F"),
    CoClass(typeof(TwelveLeadViewCtrlClass))
    ]
    public interface TwelveLeadViewCtrl : ITwelveLeadViewCtrl, _DTwelveLeadViewEvents_Event
    {
    }

    /// <summary>
    /// Managed view of the _DTwelveLeadViewEvents events; the runtime serves it through
    /// _DTwelveLeadViewEvents_EventProvider.
    /// </summary>
    [
    ComEventInterface(typeof(_DTwelveLeadViewEvents), typeof(_DTwelveLeadViewEvents_EventProvider)),
    TypeLibType(TypeLibTypeFlags.FHidden),
    ComVisible(false)
    ]
    public interface _DTwelveLeadViewEvents_Event
    {
        /// <summary>
        /// A handler added here leads to add_LButtonUp on the provider, which creates one sink and
        /// makes one Advise call for that handler.
        /// </summary>
        event _DTwelveLeadViewEvents_LButtonUpEventHandler LButtonUp;

        /// <summary>
        /// A handler added here leads to add_RButtonUp, which advises its own sink on the shared
        /// connection point.
        /// </summary>
        event _DTwelveLeadViewEvents_RButtonUpEventHandler RButtonUp;

        /// <summary>
        /// A handler added here leads to add_CalibrationRequest, which advises its own sink on the
        /// shared connection point.
        /// </summary>
        event _DTwelveLeadViewEvents_CalibrationRequestEventHandler CalibrationRequest;

        /// <summary>
        /// Handlers receive the two KeyDown VARIANTs as objects, with no conversion on the way.
        /// </summary>
        event _DTwelveLeadViewEvents_KeyDownEventHandler KeyDown;
    }
}
