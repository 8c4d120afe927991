// Stand-in for ObroRo.Interop.LifeNetLicObjLauncher (interop of the suite's licence server, not available here):
// the launcher interface that creates licensed COM objects.
namespace ObroRo.Interop.LifeNetLicObjLauncher
{
    public interface ILNLauncher
    {
        /// <summary>Creates the COM object of the class given as "{clsid}" when the licence key admits it.</summary>
        object StartLicObjectByCLSID(string clsid, string licenseKey);
    }
}
