/*
 * Selects which CPR events the control shows; ShowAll is 65535, which sets all low 16 bits, so it
 * includes both the compression bit (1) and the ventilation bit (2).
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;

namespace ObroRo.Interop.LifeNetContViewCtrl
{
  [Guid("7B706467-7FDC-4C7C-A7D1-A0ECB41B83D2")]
	public enum CPREventsMode
	{
		CPREM_ShowNothing = 0,

		CPREM_ShowCompressions = 1,

		CPREM_ShowVentilations = 2,

		CPREM_ShowAll = 65535
	}
}
