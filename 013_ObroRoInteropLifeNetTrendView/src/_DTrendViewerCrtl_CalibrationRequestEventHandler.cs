/*
 * Delegate for the parameterless CalibrationRequest event, which the sink helper invokes.
 */
using System.Runtime.InteropServices;
namespace ObroRo.Interop.LifeNetTrendView
{
	[ComVisible(false)]
	public delegate void _DTrendViewerCrtl_CalibrationRequestEventHandler();
}
