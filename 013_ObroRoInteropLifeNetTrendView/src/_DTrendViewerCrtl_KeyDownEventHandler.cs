/*
 * Delegate for KeyDown; both VARIANT arguments arrive as object, so callers check their runtime
 * types.
 */
using System.Runtime.InteropServices;
namespace ObroRo.Interop.LifeNetTrendView
{
	[ComVisible(false)]
	public delegate void _DTrendViewerCrtl_KeyDownEventHandler([MarshalAs(UnmanagedType.Struct)] object vntChar, [MarshalAs(UnmanagedType.Struct)] object vntFlag);
}
