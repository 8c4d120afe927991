using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace ObroRo.Interop.LifeNetTrendView
{
	/// <summary>
	/// Dual interface. Member order sets the vtable slots and the DispIds must match the type
	/// library, so neither may change.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[Guid("516B523A-5D8E-4186-99E7-FB0A3523830E")]
	[ComImport()]
	public interface ILNTrendView
	{
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(1)]
		void AttachPDO([In()] [MarshalAs(UnmanagedType.IUnknown)] object pEpisode);

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(4)]
		void Copy();

		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
		[DispId(5)]
		void Refresh();
	}
}
