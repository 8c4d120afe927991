using System.Windows;

namespace ObroRo.Common.Presentation
{
    /// <summary>
    /// ResourceDictionary class for local resources
    /// </summary>
    public class LocalResourceDictionary : ResourceDictionary
    {
    }
}
