/*
 * Delegate for the parameterless LButtonUp event, which the sink helper invokes.
 */
using System.Runtime.InteropServices;
namespace ObroRo.Interop.LifeNetTrendView
{
	[ComVisible(false)]
	public delegate void _DTrendViewerCrtl_LButtonUpEventHandler();
}
