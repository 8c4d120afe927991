using System.Runtime.InteropServices;
namespace ObroRo.Interop.LifeNetTrendView
{
	/// <summary>
	/// Managed view of the _DTrendViewerCrtl events; the runtime serves it through
	/// _DTrendViewerCrtl_EventProvider.
	/// </summary>
	[ComEventInterface(typeof(_DTrendViewerCrtl), typeof(_DTrendViewerCrtl_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _DTrendViewerCrtl_Event
	{
		event _DTrendViewerCrtl_CalibrationRequestEventHandler CalibrationRequest;

		event _DTrendViewerCrtl_RButtonUpEventHandler RButtonUp;

		event _DTrendViewerCrtl_LButtonUpEventHandler LButtonUp;

		event _DTrendViewerCrtl_KeyDownEventHandler KeyDown;
	}
}
