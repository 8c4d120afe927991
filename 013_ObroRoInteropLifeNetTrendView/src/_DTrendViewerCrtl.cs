/*
 * Declares the outgoing event interface of the trend viewer control. The control calls these
 * members on each advised sink, and _DTrendViewerCrtl_SinkHelper implements them to forward each
 * call to a delegate.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace ObroRo.Interop.LifeNetTrendView
{
	/// <summary>
	/// As a pure IDispatch interface, calls arrive by dispatch id through Invoke, so the ids must
	/// match the control's while member order does not matter.
	/// </summary>
	[ComImport()]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[Guid("5CFEB257-A309-4464-AB43-D393E763B01A")]
	public interface _DTrendViewerCrtl
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1)]
		void CalibrationRequest();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(2)]
		void RButtonUp();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(3)]
		void LButtonUp();

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(4)]
		void KeyDown([MarshalAs(UnmanagedType.Struct)] object vntChar, [MarshalAs(UnmanagedType.Struct)] object vntFlag);
	}
}
