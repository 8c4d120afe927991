/*
 * Declares the handler signature for KeyDownEvent, taking sender and wrapped key arguments.
 */
namespace AxObroRo.Interop.LifeNetTwelveLeadViewCtrl {
    public delegate void _DTwelveLeadViewEvents_KeyDownEventHandler(object sender, _DTwelveLeadViewEvents_KeyDownEvent e);
}
