/*
 * Reads the current user's Windows measurement system setting through GetLocaleInfo, so callers
 * can use it as a default value.
 */
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.Helpers
{
    internal static class DepthUnitsHelper
    {
        private static class LocaleFunctions
        {
            [DllImport("kernel32.dll", EntryPoint = "GetLocaleInfo")]
            public static extern int GetLocaleInfo(uint localID, uint localType, out int returnedValue, int sizeInBytes);
        }

        private const uint LocaleIMeasure       = 13;
        /// <summary>
        /// OR-ed with LocaleIMeasure this gives 0x2000000D, which asks Windows to write the setting
        /// as a number into the int instead of as text.
        /// </summary>
        private const uint LocaleReturnNumber   = 0x20000000;
        /// <summary>
        /// The user default locale, so the result follows the signed-in user's regional settings.
        /// </summary>
        private const uint LocaleUserDefault    = 0x400;

        // IMeasure values
        // 0 metric
        // 1 English
        public static int GetDefaultValue()
        {
            int primaryLanguageOfNewUiDisplay;
            // The return value of the call is not checked, and the out int is returned as read.
            LocaleFunctions.GetLocaleInfo(LocaleUserDefault, LocaleReturnNumber | LocaleIMeasure, out primaryLanguageOfNewUiDisplay, sizeof(int));
            return primaryLanguageOfNewUiDisplay;
        }
    }
}
