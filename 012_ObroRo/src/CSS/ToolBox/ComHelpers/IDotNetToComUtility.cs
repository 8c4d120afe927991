/*
 * Lets COM callers turn a culture name into a localized language name.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CSS.ToolBox.ComHelpers
{
    [ComVisible(true)]
    public interface IDotNetToComUtility
    {
        string CultureToLocalizedLanguageName(string culture);
    }
}
