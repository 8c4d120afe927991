namespace ObroRo.CSS.Renderer.DeviceContextRenderer
{
	/// <summary>
	/// The GetDeviceCaps indexes that DeviceContextGraphics reads (Win32 HORZRES and VERTRES: the
	/// width and height of the device surface in pixels).
	/// </summary>
	internal enum DeviceCapsIndex
	{
		Horizontal = 8,
		Vertical = 10
	}
}
