// Stand-in for ObroRo.Interop.LifeNetLicObjLauncher (interop of the suite's licence server, not available here).
// The licence server can't be had, so this launcher admits no key: every request is refused.
using System.Runtime.InteropServices;

namespace ObroRo.Interop.LifeNetLicObjLauncher
{
    public class LNLauncherClass : ILNLauncher
    {
        /// <summary>CLASS_E_NOTLICENSED: the class is not licensed for use.</summary>
        private const int ClassNotLicensed = unchecked((int)0x80040112);

        public object StartLicObjectByCLSID(string clsid, string licenseKey)
        {
            throw new COMException("The licence server refuses to create " + clsid + ".", ClassNotLicensed);
        }
    }
}
