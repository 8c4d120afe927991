using ObroRo.LifeNetSettings.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.Components
{
    /// <summary>
    /// Where the suite's applications are installed. Each installed application has a subkey
    /// named after its ApplicationId under the machine's Components branch, holding the path of
    /// its executable as BinariesPath. The same for every application context.
    /// </summary>
    internal class ApplicationsInfoImpl : SettingsBag, IApplicationsInfo
    {
        internal ApplicationsInfoImpl(ApplicationContext applicationContext)
            : base(null, RootKeys.LocalMachine, SettingLocation.Components)
        {
        }

        /// <summary>
        /// False, with a null path, when the application is not registered.
        /// </summary>
        public bool GetComponentPath(ApplicationId applicationId, out string componentPath)
        {
            componentPath = RegistryHelper.ReadValue(RootKey, RegistryBranchProvider.ComposePath(RegistryBranch, applicationId.ToString()), RegKeyValueNames.BinariesPath) as string;
            return !string.IsNullOrEmpty(componentPath);
        }
    }
}
