/*
 * At construction, builds one retrieval default for each DeviceType value other than Unknown. Each
 * is named by the enum member's name, defaults to 0 and is registered with this bag. Count, the
 * enumerator and the indexer all read that same list, so indices follow the order that
 * Enum.GetValues returns, by underlying value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm
{
    /// <summary>
    /// One retrieval default for each known device type, stored as a DWORD named after the type.
    /// </summary>
    internal class RetrievalDefaults : SettingsBag, IRetrievalDefaults
    {
        private const int DefaultRetrievalValue = 0;

        private readonly List<RetrievalDefault> _retrievalDefaults;

        internal RetrievalDefaults(SettingsBag owner, RootKeys rootKey, string location)
            : base(owner, rootKey, location)
        {
            _retrievalDefaults = Enum.GetValues(typeof(DeviceType)).Cast<DeviceType>()
                .Where(deviceType => deviceType != DeviceType.Unknown)
                .Select(deviceType => new RetrievalDefault(this, deviceType.ToString(), DefaultRetrievalValue))
                .ToList();
            // A new DeviceType member gets its setting here with no other change.
            _retrievalDefaults.ForEach(AddSettingToBag);
        }

        public int Count
        {
            get { return _retrievalDefaults.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _retrievalDefaults.GetEnumerator();
        }

        public IRetrievalDefault this[int index]
        {
            get { return _retrievalDefaults[index]; }
        }
    }
}
