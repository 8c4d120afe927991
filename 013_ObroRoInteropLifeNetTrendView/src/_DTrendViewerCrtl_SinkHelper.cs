/*
 * Receives calls from the control on the _DTrendViewerCrtl interface and forwards each one to its
 * matching delegate field, doing nothing when that field is null. The event provider creates one
 * helper per subscribed handler, fills exactly one delegate and stores the Advise cookie for the
 * later Unadvise.
 */
using System.Runtime.InteropServices;
namespace ObroRo.Interop.LifeNetTrendView
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _DTrendViewerCrtl_SinkHelper : _DTrendViewerCrtl
	{
		public _DTrendViewerCrtl_CalibrationRequestEventHandler m_CalibrationRequestDelegate;

		public _DTrendViewerCrtl_RButtonUpEventHandler m_RButtonUpDelegate;

		public _DTrendViewerCrtl_LButtonUpEventHandler m_LButtonUpDelegate;

		public _DTrendViewerCrtl_KeyDownEventHandler m_KeyDownDelegate;

		/// <summary>
		/// Stays zero until Advise returns; Unadvise needs this value to detach the helper.
		/// </summary>
		public int m_dwCookie;

		public void CalibrationRequest()
		{
			if (m_CalibrationRequestDelegate != null)
			{
				m_CalibrationRequestDelegate();
			}
		}

		public void RButtonUp()
		{
			if (m_RButtonUpDelegate != null)
			{
				m_RButtonUpDelegate();
			}
		}

		public void LButtonUp()
		{
			if (m_LButtonUpDelegate != null)
			{
				m_LButtonUpDelegate();
			}
		}

		public void KeyDown(object vntChar, object vntFlag)
		{
			if (m_KeyDownDelegate != null)
			{
				m_KeyDownDelegate(vntChar, vntFlag);
			}
		}

		internal _DTrendViewerCrtl_SinkHelper()
		{
			m_dwCookie = 0;
			m_CalibrationRequestDelegate = null;
			m_RButtonUpDelegate = null;
			m_LButtonUpDelegate = null;
			m_KeyDownDelegate = null;
		}
	}
}
