using System;
using System.Globalization;
using System.Linq;
using ObroRo.Interop.ECGFilterLib;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ECGFilterManager.Wrappers
{
    #region RegionsWrapper

    /// <summary>
    /// Collection of <see cref="IRegion"/> objects.
    /// </summary>
    internal class RegionsWrapper : ComCollectionBase<IRegion>, IRegions
    {
        #region CTORs

        /// <summary>
        /// Creates a new instance of the <see cref="RegionsWrapper"/> class.
        /// </summary>
        /// <param name="regionMappings">The region mappings defining the input for the filter.</param>
        /// <param name="leadWaveforms"></param>
        internal RegionsWrapper(IRegionMappings regionMappings, ILeadWaveforms leadWaveforms)
        {
            // Exactly two regions always exist, Region1 then Region2, whatever the mappings hold.
            // A region with no matching mappings has an empty segment collection.
            ItemCollection.Add(new RegionWrapper(regionMappings, RegionEnum.Region1, leadWaveforms));
            ItemCollection.Add(new RegionWrapper(regionMappings, RegionEnum.Region2, leadWaveforms));
        }

        #endregion

        #region IRegions Members

        /// <summary>
        /// Only the two regions added in the constructor can be found; any other ID throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IRegion GetItemByRegionID(RegionEnum regionId)
        {
            var regionWrapper = ItemCollection.FirstOrDefault(region => region.RegionID == regionId);
            if(regionWrapper == null)
                throw new ArgumentOutOfRangeException(String.Format(
                    CultureInfo.InvariantCulture,
                    Resources.NonLocalizableStrings.ErrorRegionNotSupported, 
                    regionId));
            return regionWrapper;
        }

        #endregion
    }
    #endregion

    #region RegionWrapper

    /// <summary>
    /// Region implementation.
    /// </summary>
    internal class RegionWrapper : IRegion
    {
        #region Data

        private readonly IRegionSegments _regionSegments;
        private readonly RegionEnum _regionId;

        #endregion

        #region CTORs

        /// <summary>
        /// Creates a new instance of the <see cref="RegionWrapper"/> class.
        /// </summary>
        /// <param name="regionMappings"></param>
        /// <param name="regionId"></param>
        /// <param name="leadWaveforms"></param>
        internal RegionWrapper(IRegionMappings regionMappings, RegionEnum regionId, ILeadWaveforms leadWaveforms)
        {
            _regionId = regionId;
            _regionSegments = new RegionSegments(regionMappings, regionId, leadWaveforms);
        }

        #endregion

        #region IRegion Members

        public RegionEnum RegionID
        {
            get { return _regionId; }
        }

        public IRegionSegments RegionSegments
        {
            get { return _regionSegments; }
        }

        #endregion
    }

    #endregion

    #region RegionSegmentsWrapper

    /// <summary>
    /// Collection of <see cref="IRegionSegment"/> objects.
    /// </summary>
    internal class RegionSegments : ComCollectionBase<IRegionSegment>, IRegionSegments
    {
        #region Data

        /// <summary>
        /// Mappings with this lead ID make up Region2.
        /// </summary>
        private const int InsertedRWaveLeadId = 246;

        #endregion

        #region CTORs

        /// <summary>
        /// Creates a new instance of the <see cref="RegionSegments"/> class.
        /// </summary>
        /// <param name="regionMappings"></param>
        /// <param name="regionId"></param>
        /// <param name="leadWaveforms"></param>
        internal RegionSegments(IRegionMappings regionMappings, RegionEnum regionId, ILeadWaveforms leadWaveforms)
        {
            // Region2 is chosen by lead ID and ignores RegionNumber, while the other region is
            // chosen by RegionNumber. A mapping with this lead ID and a RegionNumber of 1
            // therefore appears in both regions. Each segment wrapper throws if no waveform
            // segment covers its start sample.
            if (regionId == RegionEnum.Region2) // Region 2 is an inserted R wave.
                ItemCollection.AddRange(regionMappings.Cast<IRegionMapping>()
                    .Where(rm => rm.LeadID == InsertedRWaveLeadId)
                    .Select(rm => new RegionSegmentWrapper(rm, leadWaveforms)));
            else // The mapping for this region is as provided by the input.
                ItemCollection.AddRange(regionMappings.Cast<IRegionMapping>()
                    .Where(rm => rm.RegionNumber == (short)regionId)
                    .Select(rm=>new RegionSegmentWrapper(rm, leadWaveforms)));
        }

        #endregion

    }

    #endregion
}
