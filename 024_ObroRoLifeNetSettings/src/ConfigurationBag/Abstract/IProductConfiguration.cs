/*
 * Top-level view of one program's settings. It groups companion application paths, component
 * category ids, feature settings groups and temporary file storage settings, each behind its own
 * interface. AppContext reports which program the configuration was obtained for.
 */
#region

using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.ApplicationSpecific.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.ComponentsCategories.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.TempFileStorageSettings.Abstract;

#endregion

namespace ObroRo.LifeNetSettings.ConfigurationBag.Abstract
{
    [Guid("4DFD8457-C47D-4145-B09C-56EEE0A6D792")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IProductConfiguration
    {
        ApplicationContext AppContext { get; }
        
        IApplicationsInfo ApplicationPaths { get; }

        IComponentCategories ComponentsCategories { get; }
        
        IFeatureSpecificSettings FeatureSpecificSettings { get; }

        /// <summary>
        /// Unlike the property groups, application-specific settings are fetched by name through a
        /// method and come back as a settings dictionary rather than typed properties.
        /// </summary>
        IApplicationSpecificSettings GetApplicationSpecificSettings(string featureName);

        ITemporaryFileStorageSettings TemporaryFileStorageSettings { get; }
    }
}
