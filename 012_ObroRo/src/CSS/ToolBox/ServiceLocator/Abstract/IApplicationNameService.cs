/*
 * A service that gives the application's name.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    [ComVisible(true)]
    public interface IApplicationNameService : IService
    {
        string ApplicationName { get; }
    }
}
