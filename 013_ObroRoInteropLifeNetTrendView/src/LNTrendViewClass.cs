/*
 * Exposes the trend viewer as a creatable COM class. Creating an instance makes the runtime create
 * the COM object under the class id below, and every member forwards straight to that object.
 * Besides the ILNTrendView display settings, the class carries printing members, which draw pages
 * either on a device context or on a renderer object, and configuration members that take a
 * configuration or color scheme object. The four events come from the control's _DTrendViewerCrtl
 * source interface; _DTrendViewerCrtl_EventProvider and _DTrendViewerCrtl_SinkHelper show the
 * connection point scheme by which such calls reach managed delegates.
 */
using ObroRo.Interop.LifenetInterfaceDefs;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace ObroRo.Interop.LifeNetTrendView
{
	/// <summary>
	/// This Guid is the class id used when an instance is created, so it has to match the
	/// registered COM class or creation fails.
	/// </summary>
	[Guid("33A805EA-F5BC-445E-BFBA-B3EC4B92C27E")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("ObroRo.Interop.LifeNetTrendView._DTrendViewerCrtl\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport()]
	public class LNTrendViewClass : ILNTrendView, LNTrendView, _DTrendViewerCrtl_Event, IViewerPrintOut, IConfigurableViewer
	{
		/// <summary>
		/// Extern events have no managed accessors. Adding a handler makes the runtime subscribe a
		/// sink on the control, and removing the handler detaches that sink.
		/// </summary>
		public virtual extern event _DTrendViewerCrtl_CalibrationRequestEventHandler CalibrationRequest;

		public virtual extern event _DTrendViewerCrtl_RButtonUpEventHandler RButtonUp;

		public virtual extern event _DTrendViewerCrtl_LButtonUpEventHandler LButtonUp;

		public virtual extern event _DTrendViewerCrtl_KeyDownEventHandler KeyDown;

		/// <summary>
		/// Class members repeat the interface's dispatch ids, so a late-bound call by name and a
		/// call through ILNTrendView reach the same control method.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1)]
		public virtual extern void AttachPDO([In()] [MarshalAs(UnmanagedType.IUnknown)] object pEpisode);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(4)]
		public virtual extern void Copy();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(5)]
		public virtual extern void Refresh();

		/// <summary>
		/// Takes a device context handle as an int and a target rectangle in top, left, bottom,
		/// right order, which differs from the usual left-first rectangle layout. The int it
		/// returns comes from the control.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int BeginPrinting([In()] int hDC, [In()] int top, [In()] int left, [In()] int bottom, [In()] int right);

		/// <summary>
		/// Draws the page chosen by nPage onto the device context. Unlike the ILNTrendView members,
		/// this and the other printing and configuration members carry no dispatch id.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void PrintPage([In()] int hDC, [In()] int nPage);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void EndPrinting([In()] int hDC);

		/// <summary>
		/// Columns and Rows are read-only unsigned 16-bit values reported by the control.
		/// </summary>
		public virtual extern ushort Columns
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}

		public virtual extern ushort Rows
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}

		public virtual extern PrintPageSequence PageSequence
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}

		/// <summary>
		/// The IGraphics variants mirror BeginPrinting, PrintPage and EndPrinting, but they draw
		/// through a renderer object passed as IUnknown instead of a device context handle. The
		/// rectangle keeps the top, left, bottom, right order.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern int BeginPrintingOnIGraphics([In()] [MarshalAs(UnmanagedType.IUnknown)] object pIRenderer, [In()] int top, [In()] int left, [In()] int bottom, [In()] int right);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void PrintPageOnIGraphics([In()] [MarshalAs(UnmanagedType.IUnknown)] object pIRenderer, [In()] int nPage);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void EndPrintingOnIGraphics([In()] [MarshalAs(UnmanagedType.IUnknown)] object pIRenderer);

		public virtual extern int PageWidth
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}

		public virtual extern int PageHeight
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}

		/// <summary>
		/// Configuration and color scheme objects are passed as IUnknown, so the marshaler accepts
		/// any COM object and only the control interprets it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetConfiguration([In()] [MarshalAs(UnmanagedType.IUnknown)] object Configuration);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		public virtual extern void SetColorScheme([In()] [MarshalAs(UnmanagedType.IUnknown)] object colorScheme);
	

		/// <summary>
		/// The display properties that follow restate ILNTrendView one for one with the same
		/// dispatch ids. A change to one declaration has to be made in both places, or the class no
		/// longer compiles against the interface.
		/// </summary>
		[DispId(-500)]
		public virtual extern bool AutoSize
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(-500)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(-500)]
			set;
		}

		[ComAliasName("stdole.OLE_COLOR")]
		[DispId(-501)]
		public virtual extern uint BackColor
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(-501)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(-501)]
			set;
		}

		[ComAliasName("stdole.OLE_COLOR")]
		[DispId(-513)]
		public virtual extern uint ForeColor
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(-513)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(-513)]
			set;
		}

		[ComAliasName("stdole.OLE_COLOR")]
		[DispId(2)]
		public virtual extern uint GridColor
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(2)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(2)]
			set;
		}

		[DispId(3)]
		public virtual extern Duration Duration
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(3)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(3)]
			set;
		}

		[DispId(6)]
		public virtual extern double DateTimeAdjustment
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(6)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(6)]
			set;
		}

		[DispId(7)]
		public virtual extern ETCO2_UNITS CO2Units
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(7)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(7)]
			set;
		}

		[DispId(8)]
		public virtual extern BP_UNITS BPUnits
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(8)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(8)]
			set;
		}

		/// <summary>
		/// TrendStyle takes a TREND_STYLE value, and that enum declares only SimpleBarGraph.
		/// </summary>
		[DispId(9)]
		public virtual extern TREND_STYLE TrendStyle
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(9)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(9)]
			set;
		}

		[DispId(10)]
		public virtual extern int ShowName
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(10)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(10)]
			set;
		}

		[DispId(11)]
		public virtual extern bool DisplayLocation
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(11)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(11)]
			set;
		}

		[DispId(12)]
		public virtual extern bool ShowWatermark
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(12)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(12)]
			set;
		}

		[DispId(13)]
		public virtual extern int ContainerWindow
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(13)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(13)]
			set;
		}

		[DispId(14)]
		public virtual extern TEMPERATURE_UNITS TemperatureUnits
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(14)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(14)]
			set;
		}
	}
}
