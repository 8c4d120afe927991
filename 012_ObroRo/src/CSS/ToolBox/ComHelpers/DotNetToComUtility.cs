/*
 * Exposes to COM clients, through IDotNetToComUtility and a registered ProgId, a pass-through to
 * the localization helper that turns a culture name into a localized language name.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;

namespace ObroRo.CSS.ToolBox.ComHelpers
{
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("RS10v1ToolBox.DotNetToComUtility")]
    [ComVisible(true)]
    [Guid("FC5310F1-7B65-4A34-813F-F0C732F55C93")]
    public class DotNetToComUtility : IDotNetToComUtility
    {
        public string CultureToLocalizedLanguageName(string culture)
        {
            return Localization.LocalizationExtensions.CultureToLocalizedLanguageName(culture);
        }
    }
}
