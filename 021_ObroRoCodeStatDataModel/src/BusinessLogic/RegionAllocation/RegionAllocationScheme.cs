using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific;

namespace ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation
{
    /// <summary>
    /// Analyses device file's regions allocation and contains basic info about device regions allocation algorithm.
    /// </summary>
    public class RegionAllocationScheme
    {
        private readonly DeviceModel _deviceModel;
        private readonly BiDictionary <short, RegionId> _regionIdMap;

        /// <summary>
        /// Initializes a new instance of <see cref="RegionAllocationScheme"/> class.
        /// </summary>
        /// <param name="deviceModel">Device file's model.</param>
        public RegionAllocationScheme (DeviceModel deviceModel)
        {
            _deviceModel = deviceModel;
            // The map is built once, so the feature settings read here apply for the lifetime of
            // this instance. Later changes to the settings are not picked up.
            _regionIdMap = CreateRegionIdMap();
        }

        private BiDictionary <short, RegionId> CreateRegionIdMap()
        {
            var regionIdMap = new BiDictionary <short, RegionId>();
            // The configuration service must be registered before any scheme is constructed.
            var generalFeatureInfo = ObroRo.CSS.ToolBox.ServiceLocator.ApplicationWideServices
                .Lookup <ObroRo.CSS.ToolBox.ServiceLocator.Abstract.IConfigurationService>().Configuration
                .FeatureSpecificSettings.FeatureInfo;
            var displayWaveforms = generalFeatureInfo.FeatureKeyInfo.IsEnabled(Common.FeatureKey.Abstract.TraitTypeEnum.ImpedanceViewing);

            // Within each case, every device number and every region is added at most once, so
            // lookups work unambiguously in both directions.
            switch (_deviceModel)
            {
                case DeviceModel.LP20:
                case DeviceModel.LP500:
                case DeviceModel.LP1000:
                case DeviceModel.LPCRP:
                // This family puts impedance at number 2, and the channels skip it: 1, 3 and 4.
                // With waveform display off, number 2 has no region and converting it throws.
                if (displayWaveforms)
                {
                    regionIdMap.Add (2, RegionId.Impedance);
                }
                regionIdMap.Add (1, RegionId.Channel1);
                regionIdMap.Add (3, RegionId.Channel2);
                regionIdMap.Add (4, RegionId.Channel3);
                break;

                case DeviceModel.TrueCPR:
                // TrueCPR has a single region, compression depth, at number 0.
                regionIdMap.Add (0, RegionId.CompressionDepth);
                break;

                case DeviceModel.LPCR2:
                if (displayWaveforms)
                {
                    regionIdMap.Add (0, RegionId.Impedance);
                }
                regionIdMap.Add (1, RegionId.Channel1);
                // LPCR2 has no Channel3. Channel2 at number 2 exists only when RosettaViewEnabled
                // is on.
                if (generalFeatureInfo.RosettaViewEnabled)
                {
                    regionIdMap.Add (2, RegionId.Channel2);
                }
                break;

                // All other models put impedance at 0 and the channels at consecutive numbers 1 to
                // 3.
                default:
                if (displayWaveforms)
                {
                    regionIdMap.Add (0, RegionId.Impedance);
                }
                regionIdMap.Add (1, RegionId.Channel1);
                regionIdMap.Add (2, RegionId.Channel2);
                regionIdMap.Add (3, RegionId.Channel3);
                break;
            }

            return regionIdMap;
        }

        /// <summary>
        /// Gets a read-only collection of the <see cref="RegionId"/> enumeration items that can be applied to the
        /// indicated data file region.
        /// </summary>
        /// <value>
        /// A read-only collection of the <see cref="RegionId"/> enumeration items.
        /// </value>
        public ICollection <RegionId> AllowedRegions
        {
            get
            {
                // The contents depend on the model and the features. For example, LP1000 with
                // waveforms off gives Channel1, Channel2 and Channel3, but no Impedance.
                return _regionIdMap.SecondCollection;
            }
        }

        /// <summary>
        /// Gets the model (a.k.a. product, a.k.a. device file type) of the device file.
        /// </summary>
        /// <value>
        /// A <see cref="DeviceModel"/> value.
        /// </value>
        public DeviceModel DeviceModel
        {
            get
            {
                return _deviceModel;
            }
        }

        /// <summary>
        /// Converts device file's regions allocation id to a <see cref="RegionId"/> value.
        /// </summary>
        /// <param name="deviceRegionNumber">The region number that is assigned to the channel on the device.</param>
        public RegionId DeviceRegionNumberToRegionId (short deviceRegionNumber)
        {
            RegionId regionId;

            if (_regionIdMap.TryGetSecondByFirst (deviceRegionNumber, out regionId))
            {
                return regionId;
            }

            // A number with no region for this model and feature set throws instead of mapping to
            // a default.
            throw new System.ArgumentOutOfRangeException ("deviceRegionNumber");
        }

        /// <summary>
        /// Converts a <see cref="RegionId"/> value to a region number that is assigned to the channel on the device.
        /// </summary>
        /// <param name="regionId">The region value to be converted.</param>
        public short RegionIdToDeviceRegionNumber (RegionId regionId)
        {
            short deviceRegionNumber;

            if (_regionIdMap.TryGetFirstBySecond (regionId, out deviceRegionNumber))
            {
                return deviceRegionNumber;
            }

            // A region this model does not use, such as CompressionDepth on an LP20, throws.
            throw new System.ArgumentOutOfRangeException ("regionId");
        }
    }
}
