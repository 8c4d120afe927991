using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CSS.ToolBox.Resources;

namespace ObroRo.CSS.ToolBox.Localization
{
    public static class LocalizationExtensions
    {
        private static readonly object Locker = new object();
        /// <summary>
        /// Types without a LocalizableAttribute are cached with a null entry, so reflection runs
        /// only once per type.
        /// </summary>
        private static readonly Dictionary<Type, ILocalizer> Localizers = new Dictionary<Type, ILocalizer>();

        private static ILocalizer TryGetLocalizer(Type type)
        {
            // Optimization, attempt to obtain a localizer from collection using one lock
            lock (Locker)
            {
                ILocalizer localizer;
                // The localizer is created while holding the lock, so each type gets at most one
                // instance.
                if (!Localizers.TryGetValue(type, out localizer))
                {
                    // We have a new type, so always try to create a localizer.
                    localizer = TryCreateLocalizer(type);
                    Localizers[type] = localizer;
                }
                return localizer;
            }
        }

        private static ILocalizer TryCreateLocalizer(Type type)
        {
            // SingleOrDefault throws if a type carries more than one LocalizableAttribute.
            // Inherited attributes are ignored. The localizer type needs a public parameterless
            // constructor.
            var attribute = type.GetCustomAttributes(typeof(LocalizableAttribute), inherit: false).Cast<LocalizableAttribute>().SingleOrDefault();
            return (attribute == null) ? null : (ILocalizer)Activator.CreateInstance(attribute.LocalizerType);
        }

        /// <summary>
        /// Returns the string that is automatically localized depending on type <see cref="TValue"/>;
        /// recognized types: <see cref="Boolean"/> and a type that has an associated localizer using <see cref="LocalizableAttribute"/>;
        /// for other types <see cref="object.ToString"/> is called.
        /// </summary>
        public static string ToLocalizedStringAuto<TValue>(this TValue value)
        {
            // Handle bool
            if (value is bool)
            {
                // Bool and DateTime are tested before null. A null Nullable<T> boxes to null and
                // falls through to the empty-string case.
                return (bool)(object)value
                    ? LocalizableStrings.BoolValueTrue
                    : LocalizableStrings.BoolValueFalse;
            }

            // Handle date and time
            if (value is DateTime)
            {
                var dt = (DateTime)(object)value;
                // A date part of 0001-01-01 marks a time-only value, so 14:30 on that date prints
                // as the long time alone.
                return (dt.Date == DateTime.MinValue) ? dt.ToString("T") : dt.ToString();
            }

            // Handle null
            if (ReferenceEquals(value, null))
            {
                return String.Empty;
            }

            // Try using a custom localizer
            var localizer = TryGetLocalizer(value.GetType());
            // Lookup uses the runtime type, so a derived type needs its own attribute even when
            // passed as its base type.
            return (localizer == null) ? value.ToString() : localizer.ToLocalizedString(value);
        }

        public static string CultureToLocalizedLanguageName(this string culture)
        {
            // Handle special cases
            switch (culture)
            {
                // Mandarin
                case "zh-TW":
                    // These must be matched before the region is stripped, since both would
                    // otherwise reduce to zh.
                    return LocalizableStrings.LanguageMandarin;

                // Cantonese
                case "zh-HK":
                    return LocalizableStrings.LanguageCantonese;
            }

            // Remove any trailing region information
            int i = culture.IndexOf('-');
            // For example "de-CH" becomes "de", so the display name is that of the neutral
            // language.
            if (i >= 0)
            {
                culture = culture.Substring(0, i);
            }

            // Return the display name
            string result;
            try
            {
                result = System.Globalization.CultureInfo.GetCultureInfo(culture).DisplayName;
            }
            catch (System.Globalization.CultureNotFoundException)
            {
                // Unknown codes fall back to a formatted message containing the stripped code
                // instead of throwing.
                result = String.Format(LocalizableStrings.UnknownLanguage, culture);
            }
            return result;
        }
    }
}
