/*
 * Declares the COM interface through which managed code drives the trend viewer control. It
 * attaches a data object, copies and refreshes the view, and reads or writes display settings such
 * as colors, duration, units, trend style and watermark. Every member is an extern runtime call
 * that the interop layer forwards to the underlying COM object, so no managed logic runs here.
 * LNTrendViewClass implements this interface with matching members and the same dispatch ids.
 */
using ObroRo.Interop.LifenetInterfaceDefs;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace ObroRo.Interop.LifeNetTrendView
{
	/// <summary>
	/// This imported interface has no InterfaceType attribute, so the runtime treats it as dual and
	/// member order here fixes the vtable slots. Reordering or inserting members shifts every later
	/// slot and sends early-bound calls to the wrong method.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[Guid("516B523A-5D8E-4186-99E7-FB0A3523830E")]
	[ComImport()]
	public interface ILNTrendView
	{
		/// <summary>
		/// The episode argument is passed as a raw IUnknown pointer, so the marshaler accepts any
		/// COM object and does not check its type on the managed side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1)]
		void AttachPDO([In()] [MarshalAs(UnmanagedType.IUnknown)] object pEpisode);

		/// <summary>
		/// Dispatch ids do not follow declaration order: Copy uses 4 and Refresh uses 5, while 2
		/// and 3 belong to GridColor and Duration. Late-bound callers rely on these numbers, not on
		/// position.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(4)]
		void Copy();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(5)]
		void Refresh();
	

		/// <summary>
		/// The negative dispatch ids -500, -501 and -513 on AutoSize, BackColor and ForeColor are
		/// the standard OLE stock property ids, so containers can treat these as stock properties.
		/// </summary>
		[DispId(-500)]
		bool AutoSize
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(-500)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(-500)]
			set;
		}

		/// <summary>
		/// OLE_COLOR values travel as an unsigned 32-bit integer; the alias only records the type
		/// library name.
		/// </summary>
		[ComAliasName("stdole.OLE_COLOR")]
		[DispId(-501)]
		uint BackColor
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
		uint ForeColor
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
		uint GridColor
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(2)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(2)]
			set;
		}

		[DispId(3)]
		Duration Duration
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(3)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(3)]
			set;
		}

		[DispId(6)]
		double DateTimeAdjustment
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(6)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(6)]
			set;
		}

		[DispId(7)]
		ETCO2_UNITS CO2Units
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(7)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(7)]
			set;
		}

		[DispId(8)]
		BP_UNITS BPUnits
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(8)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(8)]
			set;
		}

		[DispId(9)]
		TREND_STYLE TrendStyle
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(9)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(9)]
			set;
		}

		[DispId(10)]
		int ShowName
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(10)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(10)]
			set;
		}

		[DispId(11)]
		bool DisplayLocation
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(11)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(11)]
			set;
		}

		[DispId(12)]
		bool ShowWatermark
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(12)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(12)]
			set;
		}

		[DispId(13)]
		int ContainerWindow
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(13)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[DispId(13)]
			set;
		}

		[DispId(14)]
		TEMPERATURE_UNITS TemperatureUnits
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
