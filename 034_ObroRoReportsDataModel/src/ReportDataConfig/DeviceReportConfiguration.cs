using System;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.LifeNetViewerConfig;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportDataConfig
{
    /// <summary>
    /// Contains the device report configuration.
    /// </summary>
    class DeviceReportConfiguration : IDeviceReportConfiguration
    {
        #region DeviceReportConfiguration Constructors
    
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceReportConfiguration" /> class.
        /// </summary>
        public DeviceReportConfiguration()
        {
            // Every region except Unknown is pre-added as hidden, so RegionVisibility lists all
            // regions, not only the visible ones.
            _regionVisibilityMap = new Dictionary<RegionId, bool>();
            foreach (RegionId regionId in Enum.GetValues(typeof(RegionId)))
            {
                if (regionId != RegionId.Undefined)
                {
                    _regionVisibilityMap.Add(regionId, false);
                }
            }
    
            // TrueCPR channels are pre-added the same way, leaving out Invalid.
            _trueCprChannelVisibilityMap = new Dictionary<TrueCPRChannel, bool>();
            foreach (TrueCPRChannel trueCPRChannel in Enum.GetValues(typeof(TrueCPRChannel)))
            {
                if (trueCPRChannel != TrueCPRChannel.Invalid)
                {
                    _trueCprChannelVisibilityMap.Add(trueCPRChannel, false);
                }
            }
        }
        #endregion
    
        #region DeviceReportConfiguration Properties
    
        /// <summary>
        /// Gets or sets if Carotid events should be visible.
        /// </summary>
        public bool IsCVEventsVisible { get; set; }
    
        /// <summary>
        /// Gets or sets the speed.
        /// </summary>
        public SweepSpeed SweepSpeed { get; set; }
    
        /// <summary>
        /// Gets or sets the ecg filter id.
        /// </summary>
        /// <value>The ecg filter id.</value>
        public string EcgFilterId { get; set; }
    
        /// <summary>
        /// Gets or sets the impedance view mode.
        /// </summary>
        /// <value>The impedance view mode.</value>
        public ImpedanceView ImpedanceView { get; set; }

        /// <summary>
        /// Gets or sets the 12 lead format.
        /// </summary>
        /// <value>The twelve lead format.</value>
        public TwelveLeadFormat TwelveLeadFormat { get; set; } 

        /// <summary>
        /// Gets or sets the 12 lead type.
        /// </summary>
        /// <value>The twelve lead type.</value>
        public TwelveLeadType TwelveLeadType { get; set; }    

        /// <summary>
        /// Gets or sets the scale infos.
        /// </summary>
        /// <value>The scale infos.</value>
        public IScaleInfos ScaleInfos { get; set; }        
   
        /// <summary>
        /// Gets the regions with their visibility
        /// </summary>
        public IDictionary<RegionId, bool> RegionVisibility
        {
            get
            {
                // This returns the live map, not a copy, so changes made through it affect this
                // configuration.
                return _regionVisibilityMap;
            }
        }
    
        /// <summary>
        /// Sets the visible property of the given region.
        /// </summary>
        /// <param name="regionId">The region to set visible status for.</param>
        public void SetRegionVisible(RegionId regionId)
        {
            // The indexer adds or overwrites. An id that was not pre-added, Unknown included,
            // becomes a new visible entry instead of throwing.
            _regionVisibilityMap[regionId] = true;
        }
    
        /// <summary>
        /// Gets the TrueCPR channels with their visibility
        /// </summary>
        public IDictionary<TrueCPRChannel, bool> TrueCPRChannelVisibility
        {
            // This also returns the live map rather than a copy.
            get { return _trueCprChannelVisibilityMap; }
        }
    
        /// <summary>
        /// Sets the visible property of the given TrueCPR channel.
        /// </summary>
        /// <param name="channel">The channel to set visible status for.</param>
        public void SetTrueCPRChannelVisible(TrueCPRChannel channel)
        {
            // The same indexer rule as for regions applies: repeats are harmless and unseen keys
            // are added.
            _trueCprChannelVisibilityMap[channel] = true;
        }
    
    	/// <summary>
    	/// Gets or sets the device report type.
    	/// </summary>
    	/// <value>The type of the device report.</value>
    	public LNPrintedReportType DeviceReportType { get; set; }
    
    	/// <summary>
    	/// Gets or sets the TrueCPR viewer element.
    	/// </summary>
    	/// <value>The TrueCPR viewer element.</value>
    	public Object TrueCPRViewer { get; set; }
        #endregion
    
        #region Private Data Members
        /// <summary>
        /// Set of different visibilities
        /// </summary>
        private readonly Dictionary<RegionId, bool> _regionVisibilityMap;
        private readonly Dictionary<TrueCPRChannel, bool> _trueCprChannelVisibilityMap;
        #endregion
    }
}
