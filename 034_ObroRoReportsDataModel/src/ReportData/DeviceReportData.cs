using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.LifeNetViewerConfig;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;
using LocalizableStrings = ObroRo.ReportsDataModel.Resources.LocalizableStrings;

namespace ObroRo.ReportsDataModel.ReportData
{
    /// <summary>
    /// Data model for device report data
    /// </summary>
    public partial class DeviceReportData : DeviceData, IDeviceReportData
    {
    	#region Constants
    
    	/// <summary>
    	/// Value divisor to convert bandwidth from reported value
    	/// </summary>
    	private const float FrequencyDivisor = 10000f;
    
    	#endregion
    
    	#region Static methods - Factory methods
    
    	/// <summary>
    	/// Creates a TrueCPR device report data.
    	/// </summary>
    	/// <param name="lnDeviceReportType">Report type.</param>
    	/// <param name="reportEntity">Report entity.</param>
    	/// <param name="trueCPRChannels">Enabled TrueCPR channels.</param>
    	/// <param name="trueCPRSweepSpeed">TrueCPR sweep speed.</param>
    	/// <param name="trueCPRViewer">The TrueCPR viewer element</param>
    	public static DeviceReportData CreateTrueCPRDeviceReportData(LNPrintedReportType lnDeviceReportType,
    																 IReportEntity reportEntity,
    																 IEnumerable<TrueCPRChannel> trueCPRChannels,
    																 SweepSpeed trueCPRSweepSpeed,
    																 object trueCPRViewer)
    	{
    		return new DeviceReportData(lnDeviceReportType, reportEntity, selectedTrueCPRChannels: trueCPRChannels, sweepSpeed: trueCPRSweepSpeed, trueCPRViewer: trueCPRViewer);
    	}
    
    	/// <summary>
    	/// Creates a FR2 report data.
    	/// </summary>
    	/// <param name="deviceReportType">Report type.</param>
    	/// <param name="reportEntity">Report entity.</param>
    	/// <param name="isContinuousWithCVEventsSelected">is Continuous With CVEvents Selected report type.</param>
    	/// <param name="regionIds">Enabled electrode regions</param>
    	/// <param name="sweepSpeed">The speed of the continuous</param>
    	/// <param name="ecgFilterId">id of the ecg filter</param>
    	/// <param name="ecgFilterName">display name of the ecg filter</param>
    	/// <param name="impedanceViewMode">impedance view mode</param>
    	/// <param name="scaleInfos">scale values</param>
    	public static DeviceReportData CreateContinuousDeviceReportData(LNPrintedReportType deviceReportType,
    																	IReportEntity reportEntity,
    																	bool isContinuousWithCVEventsSelected,
    																	IEnumerable<RegionId> regionIds,
    																	SweepSpeed sweepSpeed,
    																	string ecgFilterId,
    																	string ecgFilterName,
    																	ImpedanceView impedanceViewMode,
    																	IEnumerable<IScaleInfo> scaleInfos)
    	{
    		// TrueCPR channels are passed as null, so a continuous report never marks a TrueCPR
    		// channel visible.
    		return new DeviceReportData(deviceReportType, reportEntity, isContinuousWithCVEventsSelected, regionIds, null,
    									sweepSpeed, ecgFilterId, ecgFilterName, impedanceViewMode, scaleInfos);
    	}
    
    	/// <summary>
    	/// Creates a device report data.
    	/// </summary>
    	/// <param name="reportEntity">Report entity.</param>
    	/// <param name="sweepSpeed">The 12 lead sweep speed.</param>
    	/// <param name="twelveLeadType">Type of the 12 lead.</param>
    	/// <param name="twelveLeadFormat">The 12 lead format.</param>
    	public static DeviceReportData CreateTwelveleadDeviceReportData(IReportEntity reportEntity, SweepSpeed sweepSpeed, TwelveLeadType twelveLeadType, TwelveLeadFormat twelveLeadFormat)
    	{
    		// The report type is fixed to LN_TWELVELEAD_REPORTS. Regions, channels, filter and scale
    		// infos are left unset.
    		return new DeviceReportData(LNPrintedReportType.LN_TWELVELEAD_REPORTS, reportEntity, sweepSpeed, twelveLeadType, twelveLeadFormat);
    	}
    
    	#endregion
    
    	#region Constructors
    
    	/// <summary>
    	/// Initializes a new instance of the DeviceReportData class.
    	/// </summary>
    	/// <param name="deviceReportType">Report type.</param>
    	/// <param name="reportEntity">Report entity.</param>
    	/// <param name="twelveLeadSweepSpeed">The 12 lead sweep speed.</param>
    	/// <param name="twelveLeadType">Type of the 12 lead.</param>
    	/// <param name="twelveLeadFormat">The 12 lead format.</param>
    	private DeviceReportData(LNPrintedReportType deviceReportType, IReportEntity reportEntity, SweepSpeed twelveLeadSweepSpeed, TwelveLeadType twelveLeadType, TwelveLeadFormat twelveLeadFormat) 
    		: this(deviceReportType, reportEntity, false, null, null, twelveLeadSweepSpeed, null, null, ImpedanceView.IMPEDANCE_VIEW_INFO, null, twelveLeadType, twelveLeadFormat, null)
    	{ }
    
    	/// <summary>
    	/// Initializes a new instance of the class.
    	/// </summary>
    	/// <param name="lnDeviceReportType">Report type.</param>
    	/// <param name="reportEntity">Report entity.</param>
    	/// <param name="isCvEventsVisible">is Carotid Cvent Visible</param>
    	/// <param name="selectedRegions">Enabled electrode regions</param>
    	/// <param name="selectedTrueCPRChannels">Enabled TrueCPR channels.</param>
    	/// <param name="sweepSpeed">The speed of the continuous</param>
    	/// <param name="ecgFilterId">id of the ecg filter</param>
    	/// <param name="ecgFilterName">display name of the ecg filter</param>
    	/// <param name="impedanceView">The viewing mode of the Thoracic Impedance</param>
    	/// <param name="scaleInfos">scale values</param>
    	/// <param name="twelveLeadType">Type of the 12 lead.</param>
    	/// <param name="twelveLeadFormat">The 12 lead format.</param>
    	/// <param name="trueCPRViewer">The TrueCPR viewer element</param>
    	public DeviceReportData(LNPrintedReportType lnDeviceReportType, IReportEntity reportEntity, bool isCvEventsVisible = false, IEnumerable<RegionId> selectedRegions = null, IEnumerable<TrueCPRChannel> selectedTrueCPRChannels = null, SweepSpeed sweepSpeed = SweepSpeed.SWEEP_SPEED_UNKNOWN, string ecgFilterId = null, string ecgFilterName = null, ImpedanceView impedanceView = ImpedanceView.IMPEDANCE_VIEW_INFO, IEnumerable<IScaleInfo> scaleInfos = null, TwelveLeadType twelveLeadType = TwelveLeadType.TwelveLeadTypeNone, TwelveLeadFormat twelveLeadFormat = TwelveLeadFormat.TwelveLeadFormat4Channel, object trueCPRViewer = null) 
    		: base(reportEntity)
    	{
    	    // The reference is disposed when this block ends, so the device report is read only
    	    // inside it. With no episode, Speed, EcgFilterName and both frequency strings stay
    	    // null.
    	    using (var deviceEpisodeReference = reportEntity.CreateDeviceEpisodeReference())
            {
    			// We could be in a dashboard report where there is no episodes for this patient
                if (deviceEpisodeReference.Value != null)
                {
                    var sb = new StringBuilder();

                    var report = deviceEpisodeReference.Value.Report();

    				// If sweep speed is unknown, the case record did not save the sweep speed in the case record
    				if (sweepSpeed == SweepSpeed.SWEEP_SPEED_UNKNOWN)
    				{
						// The report stores sweep speed in hundredths of mm/s. For example, 2500
						// becomes 25 mm/s before it is mapped to the enum. The resolved value also
						// goes into the configuration below.
						sweepSpeed = ((double)(report.ReportSweepSpeed / 100f)).MmPerSecToSweepSpeed();
    				}
    
    				// With no scale infos, the gain comes from the report divided by 1000. The "x"
    				// in the format is printed literally, so 2000 shows as "x2.0". Otherwise
    				// exactly one ECG scale info must be present, because Single throws when there
    				// are none or several.
    				string gainText = scaleInfos == null
    									  ? ((report.ReportGain / 1000f)).ToString("x0.0")
    									  : scaleInfos.Where(it => it.LeadType == Lead_Type.LEADTYPE_ECG).Single().GetLabel();
    
    	            sb.AppendFormat(LocalizableStrings.SweepSpeedAndGainFormat, sweepSpeed.ToLocalizedString(), gainText);
                    Speed = sb.ToString();
                    EcgFilterName = ecgFilterName;
    
                    // Filter bandwidths are read only for these two report types. For any other
                    // type, EcgFrequency and PaddlesFrequency stay null rather than empty.
                    if (reportEntity.Type == ReportType.FRED || reportEntity.Type == ReportType.V_FIB_VT)
                    {
    	                int lowPass = 0;
                        int highPass = 0;
                        int paddlesLowPass = 0;
                        int paddlesHighPass = 0;
    
                        // When several waveforms share a lead type, the last one in the sequence
                        // decides the cutoffs.
                        foreach (IWaveform waveform in report.Waveforms())
                        {
                            var leadType = ((LeadId)waveform.LeadID).ToLeadType();
                            if (leadType == Lead_Type.LEADTYPE_ECG)
                            {
                                // BaseLineCutoff is the lower edge of the band and LowPassCutoff
                                // the upper edge, matching the argument order FormatBandwidth
                                // takes.
                                highPass = waveform.BaseLineCutoff;
                                lowPass = waveform.LowPassCutoff;
                            }
                            if (leadType == Lead_Type.LEADTYPE_PADDLES)
                            {
                                paddlesHighPass = waveform.BaseLineCutoff;
                                paddlesLowPass = waveform.LowPassCutoff;
                            }
                        }

                        // A lead type with no waveform keeps both cutoffs at 0, which
                        // FormatBandwidth turns into an empty string.
                        PaddlesFrequency = FormatBandwidth(LocalizableStrings.PaddlesFrequency, paddlesHighPass, paddlesLowPass);
                        EcgFrequency = FormatBandwidth(LocalizableStrings.EcgFrequency, highPass, lowPass);
                    }
                }
            }

            // Create reportConfiguration
            IScaleInfos clonedScaleInfos = null;
            // The scale infos are enumerated once into a new collection. The configuration gets
            // its own collection, but the IScaleInfo items in it are shared with the caller.
            if (scaleInfos != null)
            {
                clonedScaleInfos = new ScaleInfosClass();
                scaleInfos.ToList().ForEach(clonedScaleInfos.Add);
            }

            // This is built even when no episode was found, so SweepSpeed may still be
            // SWEEP_SPEED_UNKNOWN here.
            var reportConfig = new DeviceReportConfiguration
            {
                SweepSpeed = sweepSpeed,
                EcgFilterId = ecgFilterId,
                ImpedanceView = impedanceView,
                IsCVEventsVisible = isCvEventsVisible,
                TwelveLeadFormat = twelveLeadFormat,
                TwelveLeadType = twelveLeadType,
                ScaleInfos = clonedScaleInfos,
    			DeviceReportType = lnDeviceReportType,
    			TrueCPRViewer = trueCPRViewer,
            };
            // Every region starts hidden and only the listed ones are turned on. Repeated ids just
            // set true again.
            if (selectedRegions != null)
            {
                foreach (var selectedRegion in selectedRegions)
                {
                    reportConfig.SetRegionVisible(selectedRegion);
                }
            }
            if (selectedTrueCPRChannels != null)
            {
                foreach (var selectedTrueCPRChannel in selectedTrueCPRChannels)
                {
                    reportConfig.SetTrueCPRChannelVisible(selectedTrueCPRChannel);
                }
            }
            ReportConfiguration = reportConfig;

    		// Determine remarks used
    		TimeAdjustmentType timeAdjustmentTypeUsed = reportEntity.ParentDevicePatientRecord.TimeAdjustmentType;
    		// User or System counts as adjusted. The user flag is set only for User, and
    		// the system flag only for System. Any other value leaves all three flags false.
    		IsTimeAdjustmentUsed = timeAdjustmentTypeUsed == TimeAdjustmentType.System ||
    							   timeAdjustmentTypeUsed == TimeAdjustmentType.User;
    		IsUserTimeAdjustmentUsed = timeAdjustmentTypeUsed == TimeAdjustmentType.User;
    		IsSystemTimeAdjustmentUsed = timeAdjustmentTypeUsed == TimeAdjustmentType.System;
    	}
    
    	/// <summary>
    	/// Formats a cutoff pair as "low-high" inside the given format. Values are divided by 10000
    	/// and shown with at most one decimal, so 5000 and 400000 give "0.5-40". When both are 0,
    	/// it returns empty without using the format.
    	/// </summary>
    	private static string FormatBandwidth(string format, int bottomFreq, int topFreq)
    	{
    		if (bottomFreq == 0 && topFreq == 0)
    		{
    			return string.Empty;
    		}
    
    		var low = bottomFreq / FrequencyDivisor;
    		var high = topFreq / FrequencyDivisor;
            var bandwidth = String.Format("{0:0.#}-{1:0.#}", low, high);
    
    		return String.Format(format, bandwidth);
    	}
    
    	#endregion
    
    	#region DeviceReportData Properties
    
    	/// <summary>
    	/// Gets the speed.
    	/// </summary>
    	public string Speed { get; private set; }
    
    	/// <summary>
    	/// Gets the ecg filter name.
    	/// </summary>
    	/// <value>The ecg filter name.</value>
    	public string EcgFilterName { get; private set; }
    
    	/// <summary>
    	/// Gets the ecg filter frequency.
    	/// </summary>
    	/// <value>The ecg filter frequency.</value>
    	public string EcgFrequency { get; private set; }
    
    	/// <summary>
    	/// Gets the paddle filter frequency.
    	/// </summary>
    	/// <value>The paddle filter frequency.</value>
    	public string PaddlesFrequency { get; private set; }
    
    	/// <summary>
    	/// Gets the report configuration.
    	/// </summary>
    	/// <value>The report configuration.</value>
    	public IDeviceReportConfiguration ReportConfiguration { get; private set; }
    
    	/// <summary>
    	/// Gets if user defined remark is used
    	/// </summary>
    	public bool IsUserTimeAdjustmentUsed { get; private set; }
    
    	/// <summary>
    	/// Gets if system defined remark is used
    	/// </summary>
    	public bool IsSystemTimeAdjustmentUsed { get; private set; }
    
    	#endregion
    }
}
