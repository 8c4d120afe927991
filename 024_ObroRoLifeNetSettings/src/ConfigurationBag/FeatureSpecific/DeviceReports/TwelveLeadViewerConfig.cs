/*
 * Stores three twelve-lead viewer options in its branch: the channel format and the lead type,
 * each an enum kept as a DWORD int, and the fine grid flag. The properties cast between the enums
 * and the stored ints in both directions.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports
{
    internal class TwelveLeadViewerConfig : SettingsBag, ITwelveLeadViewerSettings
    {
        private readonly DWordSetting _twelveLeadChannels;
        private readonly DWordSetting _twelveLeadType;
        private readonly BooleanSetting _fineGrid;

        internal TwelveLeadViewerConfig(SettingsBag owner, RootKeys rootKey, string location) : base(owner, rootKey, location)
        {
            // The enum defaults are cast to int here because the DWORD setting holds plain
            // integers.
            AddSettingToBag(
                _twelveLeadChannels = new DWordSetting(this, RegKeyValueNames.TwelveLeadChannels,
                                                       (int) TwelveLeadViewerConfigDefaults.TwelveLeadChannelsEnum));
            AddSettingToBag(
                _twelveLeadType = new DWordSetting(this, RegKeyValueNames.TwelveLeadType, (int)TwelveLeadViewerConfigDefaults.TwelveLeadTypeEnum));
            AddSettingToBag(
                _fineGrid = new BooleanSetting(this, RegKeyValueNames.FineGrid, TwelveLeadViewerConfigDefaults.FineGrid));
        }

        public TwelveLeadFormat TwelveLeadChannelsEnum
        {
            // The cast does not check the stored number, so a value outside TwelveLeadFormat reads
            // back as an undefined member rather than raising an error. The same holds for
            // TwelveLeadTypeEnum.
            get { return (TwelveLeadFormat) _twelveLeadChannels.DWordValue; }
            set { _twelveLeadChannels.Value = (int) value; }
        }

        public TwelveLeadType TwelveLeadTypeEnum
        {
            get { return (TwelveLeadType)_twelveLeadType.DWordValue; }
            set { _twelveLeadType.Value = (int)value; }
        }

        public bool FineGrid
        {
            get { return _fineGrid.BooleanValue; }
            set { _fineGrid.Value = value; }
        }

        /// <summary>
        /// Defaults: TwelveLeadFormat3Channel format, standard type, and fine grid on.
        /// </summary>
        private static class TwelveLeadViewerConfigDefaults
        {
            public const TwelveLeadFormat TwelveLeadChannelsEnum = TwelveLeadFormat.TwelveLeadFormat3Channel;
            public const TwelveLeadType TwelveLeadTypeEnum = TwelveLeadType.Standard;
            public const bool FineGrid = true;
        }
    }
}
