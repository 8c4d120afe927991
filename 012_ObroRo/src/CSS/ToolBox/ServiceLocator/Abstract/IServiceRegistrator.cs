using System.Runtime.InteropServices;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    /// <summary>
    /// Registers a set of services with ApplicationWideServices.
    /// </summary>
    [ComVisible(true)]
    public interface IServiceRegistrator
    {
        void RegisterAll();
    }
}
