/*
 * Represents one calibration entry whose setting key is a screen-resolution string and whose DWord
 * value is the calibration factor, which starts at 10000 until a value is loaded or assigned.
 */
using ObroRo.LifeNetSettings.ConfigurationBag;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Calibration.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Calibration
{
    /// <summary>
    /// Stores a calibration factor and associated screen resolution.
    /// </summary>
    internal class Calibration : DWordSetting, ICalibrationSetting
    {
        internal Calibration(SettingsBag ownerEntity, string resolution)
            : base(ownerEntity, resolution, DefaultCalFactor)
        {
        }

        private const int DefaultCalFactor = 10000;

        #region IE-ty

        /// <summary>
        /// Reads and writes the underlying DWord value, so a change here updates the same entry
        /// that the resolution key names.
        /// </summary>
        public int CalFactor
        {
            get
            {
                return DWordValue;
            }
            set
            {
                Value = value;
            }
        }

        public string Resolution
        {
            get
            {
                return Key;
            }
        }

        #endregion
    }
}
