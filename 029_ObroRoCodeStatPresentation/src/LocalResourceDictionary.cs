using System.Windows;

namespace ObroRo.CodeStat.Presentation
{
    /// <summary>
    /// Adds nothing to ResourceDictionary; the type exists only so XAML can reference the
    /// dictionary by this name.
    /// </summary>
    public class LocalResourceDictionary : ResourceDictionary
    {
        /// <summary>
        /// When describing resources defined locally for your application 
        /// in a XAML dictionary, it is an ongoing Microsoft recommendation to use Source Name=”LocalResourceDictionary”/>
        /// to refer to this local resource dictionary, rather than choosing an arbitrary filename. 
        /// Some tools expect this resource reference within a project that has local dictionaries.
        /// </summary>
        public LocalResourceDictionary()
        {
        }
    }
}
