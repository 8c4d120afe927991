/*
 * Entry point for settings: the caller passes its ApplicationContext and gets back that program's
 * product configuration. The interface is dual, so it can be called early-bound or through
 * IDispatch.
 */
#region

using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

#endregion

namespace ObroRo.LifeNetSettings.Abstract
{
    [Guid("BA016236-5715-4E14-AAE4-C0D469552964")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IConfigurationManager
    {
        IProductConfiguration GetConfiguration(ApplicationContext applicationContext);
    }
}
