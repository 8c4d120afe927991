using System.Runtime.InteropServices;
namespace ObroRo.Interop.LifeNetTrendView
{
	/// <summary>
	/// Coclass interface: it carries the Guid of ILNTrendView, and creating it creates
	/// LNTrendViewClass.
	/// </summary>
	[Guid("516B523A-5D8E-4186-99E7-FB0A3523830E")]
	[CoClass(typeof(LNTrendViewClass))]
	[ComImport()]
	public interface LNTrendView : ILNTrendView, _DTrendViewerCrtl_Event
	{
	}
}
