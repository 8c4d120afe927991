/*
 * Declares gdi32 P/Invoke bindings that read a device context's capabilities and its window and
 * viewport origins and extents, set its mapping mode, and convert logical points to device points.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.Renderer.DeviceContextRenderer
{
	public static class GdiFunctions
	{
		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

		[DllImport("gdi32.dll")]
		public static extern bool GetWindowExtEx(IntPtr hdc, out Size lpSize);

		[DllImport("gdi32.dll")]
		public static extern bool GetWindowOrgEx(IntPtr hdc, out Point lpPoint);

		[DllImport("gdi32.dll")]
		public static extern bool GetViewportExtEx(IntPtr hdc, out Size lpSize);
		
		[DllImport("gdi32.dll")]
		public static extern bool GetViewportOrgEx(IntPtr hdc, out Point lpPoint);

		[DllImport("gdi32.dll")]
		public static extern int SetMapMode(IntPtr hdc, int fnMapMode);

		/// <summary>
		/// Converts count points in place; with a single ref Point, a count of 1 covers just that
		/// point.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool LPtoDP(IntPtr hdc, ref Point point, int count);
	}
}
