/*
 * Names the three animation states the viewer control reports: stopped, paused and animating.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;

namespace ObroRo.Interop.LifeNetContViewCtrl
{
  [Guid("00B80279-0BD2-4BA8-81B4-30AF645CCA1B")]
	public enum AnimationState
	{
		AnimationState_Stopped,

		AnimationState_Paused,

		AnimationState_Animating
	}
}
