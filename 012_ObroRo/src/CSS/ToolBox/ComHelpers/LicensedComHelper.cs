/*
 * Creates a COM object through the licensed-object launcher, passing the class id in braced "B"
 * format and the license key, then casts it to T. An exception during creation and a null result
 * are both raised as ResuscitationSuiteException.
 */
using ObroRo.CSS.ToolBox.Exceptions;
using ObroRo.CSS.ToolBox.Resources;
using ObroRo.Interop.LifeNetLicObjLauncher;

namespace ObroRo.CSS.ToolBox.ComHelpers
{
    using System;

    public static class LicensedComHelper
    {
        public static T CreateInstance<T>(Guid clsId, string licenseKey) where T : class
        {
            T component;
            try
            {
                ILNLauncher lifeNetLicObjLauncher = new LNLauncherClass();
                component = lifeNetLicObjLauncher.StartLicObjectByCLSID(clsId.ToString("B"), licenseKey) as T;
            }
            catch (Exception innerException)
            {
                throw new ResuscitationSuiteException(NonLocalizableStrings.CannotCreateLicensedCom, innerException);
            }
            // This is reached both when the launcher returns null and when the object cannot be
            // cast to T.
            if (component == null)
            {
                throw new ResuscitationSuiteException(NonLocalizableStrings.CannotCreateLicensedCom);
            }
            return component;
        }
    }
}
