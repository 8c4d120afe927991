/*
 * A service that gives the product configuration; TempFileManager reads its temporary folder from
 * it.
 */
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    [ComVisible(true)]
    public interface IConfigurationService : IService
    {
        IProductConfiguration Configuration { get; }
    }
}
