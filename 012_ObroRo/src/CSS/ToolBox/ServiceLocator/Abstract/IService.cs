using System.Runtime.InteropServices;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    /// <summary>
    /// Marks an interface whose implementation ApplicationWideServices registers and looks up.
    /// </summary>
    [ComVisible(true)]
    public interface IService
    {
    }
}
