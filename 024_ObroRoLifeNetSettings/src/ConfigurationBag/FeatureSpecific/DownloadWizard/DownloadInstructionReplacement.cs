/*
 * Pairs a pattern, kept only in memory, with a replacement text and an optional format string. The
 * replacement and format are stored as string values under the given registry location and default
 * to empty. FormattedReplacement inserts the replacement into the format when both are present.
 */
using ObroRo.LifeNetSettings.ConfigurationBag;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard
{
    internal class DownloadInstructionReplacement : SettingsBag, IDownloadInstructionReplacement
    {
        private readonly StringSetting _replacement;
        private readonly StringSetting _format;

        #region Ctors

        public DownloadInstructionReplacement(string pattern, SettingsBag ownerSettings, RootKeys rootKey, string settingslocation)
            : base(ownerSettings, rootKey, settingslocation)
        {
            // Pattern is not added to the bag, so it is never read from or written to the
            // registry; it comes only from the constructor argument.
            Pattern = pattern;
            AddSettingToBag(_replacement = new StringSetting(this, RegKeyValueNames.InstructionReplacement, string.Empty));
            AddSettingToBag(_format = new StringSetting(this, RegKeyValueNames.ReplacementFormat, string.Empty));
        }

        #endregion

        public string Replacement
        {
            get
            {
                return _replacement.StringValue;
            }
            set
            {
                _replacement.Value = value;
            }
        }

        public string Format
        {
            get
            {
                return _format.StringValue;
            }
            set
            {
                _format.Value = value;
            }
        }

        public string FormattedReplacement
        {
            get
            {
                var replacement = Replacement;
                var format = Format;
                // With format "[{0}]" and replacement "abc" the result is "[abc]"; if either is
                // null or empty the raw replacement is returned, and a format that refers to {1}
                // or higher makes string.Format throw FormatException.
                if (!string.IsNullOrEmpty(replacement) && !string.IsNullOrEmpty(format))
                {
                    return string.Format(format, replacement);
                }
                return replacement;
            }
        }

        public string Pattern
        {
            get;
            private set;
        }
    }
}
