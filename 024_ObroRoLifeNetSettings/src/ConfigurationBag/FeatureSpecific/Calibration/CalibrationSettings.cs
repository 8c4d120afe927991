/*
 * Keeps a list of calibration entries, one per resolution string, loaded from the registry branch
 * at construction and again on each Reload. Lookups match the exact resolution text, and Save asks
 * each entry to persist itself.
 */
using System;
using System.Collections;
using System.Linq;
using ObroRo.LifeNetSettings.ConfigurationBag;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Calibration.Abstract;
using ObroRo.LifeNetSettings.Const;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Calibration
{
    internal class CalibrationSettings : DynamicSettingsBag<ICalibrationSetting>, ICalibrationSettings
    {
        public CalibrationSettings(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            ReloadNonDirtyData(Create);
        }

        private Calibration Create(string resolution)
        {
            return new Calibration(this, resolution);
        }

        //This logic should be only for SettingsBuilder to use
        public ICalibrationSetting CreateNew(string resolution)
        {
            var newInstance = Create(resolution);
            // The entry is appended without checking for an existing resolution; the indexer
            // returns the first match, so a later duplicate is never found by lookup.
            DynamicSettingsCollection.Add(newInstance);
            return newInstance;
        }

        public IEnumerator GetInumerator()
        {
            return DynamicSettingsCollection.GetEnumerator();
        }

        public Int32 Count
        {
            get
            {
                return DynamicSettingsCollection.Count;
            }
        }

        public ICalibrationSetting this[string resolution]
        {
            get
            {
                return DynamicSettingsCollection.Find(item => item.Resolution == resolution);
            }
        }

        public override void Reload()
        {
            ReloadNonDirtyData(Create);
        }

        public override void Save()
        {
            // Every item must be a Calibration, which holds while items come only from Create;
            // Cast throws InvalidCastException on any other type.
            DynamicSettingsCollection.Cast<Calibration>().ToList().ForEach(item => item.Save());
        }

        public ICalibrationSetting GetCalibrationSetting(int horizRes, int vertRes)
        {
            // For 1024 and 768 the key is "1024 x 768", with single spaces around the x; the
            // indexer returns null when no entry has exactly that text.
            return this[string.Format("{0} x {1}", horizRes, vertRes)];
        }
    }
}
