using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.ApplicationSpecific.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.ApplicationSpecific.CustomSettings;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.ApplicationSpecific
{
    /// <summary>
    /// Free-form settings of one feature of an application, kept per user in a dictionary under
    /// the application's branch, e.g. ...\10.1\CodeStatReviewer\featureName.
    /// </summary>
    internal class ApplicationSpecificSettings : IApplicationSpecificSettings
    {
        private readonly SettingsDictionaryImpl _applicationSettings;

        internal ApplicationSpecificSettings(SettingLocation location, string featureName)
        {
            _applicationSettings = new SettingsDictionaryImpl(null, null, featureName, RootKeys.CurrentUser, RegistryBranchProvider.ProvideRegistryBranch(location));
            _applicationSettings.Reload();
        }

        public ISettingsDictionary ApplicationSettings
        {
            get { return _applicationSettings; }
        }
    }
}
