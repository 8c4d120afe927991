// Stand-in for ObroRo.Interop.LifeNetAboutBox (interop of the suite's native 'About' dialog, not available here):
// the dialog's interface.
namespace ObroRo.Interop.LifeNetAboutBox
{
    public interface CAboutBoxDialog
    {
        void Show(string applicationName, string partNumber, string udiNumber, string version, string build,
                  string description, string trademarks, string copyright);
    }
}
