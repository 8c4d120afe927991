/*
 * A WPF ResourceDictionary subclass that adds nothing beyond an empty public constructor.
 */
namespace ObroRo.Common.Media
{
    using System.Windows;

    public class LocalResourceDictionary : ResourceDictionary
    {
        public LocalResourceDictionary()
        {
        }
    }
}
