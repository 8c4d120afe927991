/*
 * Builds the waveform view of one region of a device episode. The region id is turned into the
 * device's region number through the allocation scheme for the episode's device model. The
 * report's region mappings for that number are then grouped by lead, and each lead is rebuilt as a
 * waveform holding only its mapped segments. Leads are sorted by lead id and segments by start
 * sample. All of this work is done once, in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser
{
	public class RegionWaveform
	{
		private readonly DateTime _powerOnDeviceTime;
		private readonly RegionId _regionId;
		private readonly ReadOnlyCollection<LeadWaveform> _leads;

        public RegionWaveform( IDeviceEpisode deviceEpisode, RegionId regionId )
	    {
            if ( deviceEpisode == null )
            {
                throw new ArgumentNullException( "deviceEpisode" );
            }

		    _regionId = regionId;
            // The power-on time comes from the episode's report. Each rebuilt lead copies its own
            // power-on time from the full lead waveform instead.
            _powerOnDeviceTime = deviceEpisode.Report().PowerOnDateTime;
		    var deviceModel = DeviceModelHelper.GetDeviceModel( deviceEpisode.Device() );
            var regionScheme = new RegionAllocationScheme( deviceModel );
		    var regionNumber = regionScheme.RegionIdToDeviceRegionNumber( _regionId );
            // ToArray runs the deferred LoadLeads query here. Each LeadWaveform is therefore built
            // once, and every later read of Leads returns the same objects. If no mapping matches
            // the region number, Leads is empty.
            _leads = new ReadOnlyCollection<LeadWaveform>( LoadLeads( deviceEpisode, regionNumber ).ToArray() );
	    }

	    /// <summary>
	    /// Each lead group first loads that lead's full waveform from the episode and wraps every
	    /// mapping as a CompositeWaveformSegment over it. It then builds a new LeadWaveform from
	    /// the full waveform's lead id, sample rate and counts per unit, plus the segments sorted
	    /// by Interval.StartSample. For example, mappings starting at samples 500 and 100 give
	    /// segments in the order 100, 500.
	    /// </summary>
	    private static IEnumerable<LeadWaveform> LoadLeads( IDeviceEpisode deviceEpisode, short regionNumber )
	    {
	        var regionMappings = deviceEpisode.Report().RegionMappings().Cast<IRegionMapping>()
	            .Where( rm => rm.RegionNumber == regionNumber );
	        // Grouping casts LeadID to LeadId, so all mappings of one lead within this region
	        // become segments of a single LeadWaveform.
	        var regionLeadGroups = regionMappings.GroupBy( rm => (LeadId) rm.LeadID );

	        return regionLeadGroups.Select(
	            leadMappings => new
	                            {
	                                leadMappings, 
                                    fullWaveform = new LeadWaveform( deviceEpisode, leadMappings.Key )
	                            } )
                                .Select(
                                    b => new 
                                         { 
                                             b.fullWaveform, 
                                             selectedSegments = b.leadMappings.Select( 
                                                 rm => new 
                                                       { 
                                                           rm, 
                                                           seg = new CompositeWaveformSegment( b.fullWaveform, rm ) 
                                                       }
                                                 ).OrderBy( e => e.seg.Interval.StartSample ).Select( g => g.seg )
                                         }
                                )
                                .OrderBy( b => b.fullWaveform.LeadId )
	                            .Select( b => new LeadWaveform( 
                                    b.fullWaveform.PowerOnDeviceTime,
									b.fullWaveform.LeadId,
                                    b.fullWaveform.SampleRateHz,
                                    b.fullWaveform.CountsPerUnit,
                                    b.selectedSegments ) );
	    }

	    public RegionId RegionId
	    {
	        get { return _regionId; }
	    }

	    public DateTime PowerOnDeviceTime
	    {
	        get { return _powerOnDeviceTime; }
	    }

	    public ReadOnlyCollection<LeadWaveform> Leads
	    {
	        get { return _leads; }
	    }
	}
} 
