/*
 * Adapter handed to IECGFilter.Filter. It exposes one device episode's device info, events, event
 * templates, power-on time and region mappings, plus the filtered report's annotations. Its lead
 * waveforms pair the filtered report's waveforms with the report's source waveforms. It also
 * exposes the case's CPR events and user annotations. Most values are built once in the
 * constructor. After filtering, the caller must call Commit to write the waveforms and then
 * Dispose, which deletes the temporary device episode copy if the filter asked for one.
 */
using System;
using ECGFilterManager.Wrappers;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Interop.ECGFilterLib;
using LifenetDefs = ObroRo.Interop.LifenetInterfaceDefs;

namespace ECGFilterManager.Manager
{
    internal class FilterParams : IECGFilterParams, IDisposable
    {
        private bool _isDisposed;
        /// <summary>
        /// Created only when the filter reads DeviceEpisode. This object owns the copy and deletes
        /// it on Dispose.
        /// </summary>
        private LifenetDefs.IDeviceEpisode _deviceEpisodeCopy;
        private readonly IDeviceEpisodeReference _deviceEpisodeRef;
        private readonly LifenetDefs.IFilteredReport _filteredReport;
        private readonly CaseWrapper _caseWrapper;

        internal FilterParams(CaseWrapper caseWrapper, IDeviceEpisodeReference deviceEpisodeRef,
            LifenetDefs.IFilteredReport filteredReport)
        {
            _caseWrapper = caseWrapper;
            _deviceEpisodeRef = deviceEpisodeRef;
            _filteredReport = filteredReport;
            var report = deviceEpisodeRef.Value.Report();
            LeadWaveforms = new LeadWaveformsWrapper(filteredReport.Waveforms, report.Waveforms());
            // LeadWaveforms must be set before Regions, because RegionsWrapper takes it as an
            // argument.
            Regions = new RegionsWrapper(report.RegionMappings(), LeadWaveforms);
            Init();
        }

        #region IECGFilterParams interface Members
        public object DeviceEpisode
        {
            get
            {
                // The filter gets a file-backed copy, not the original episode. Nothing in this
                // class writes changes made to the copy back.
                return _deviceEpisodeCopy ?? (_deviceEpisodeCopy = ComUtils.GetDeviceEpisodeCopy(_deviceEpisodeRef.Value));
            }
        }

        public IDeviceInfo DeviceInfo
        {
            get; private set;
        }

        public IEventTemplates EventTemplates
        {
            get; private set;
        }

        public IEvents Events
        {
            get; private set;
        }

        public IFilterAnnotations FilterAnnotations
        {
            get; private set;
        }

        public ILeadWaveforms LeadWaveforms
        {
            get; private set;
        }

        public DateTime PowerOnDateTime
        {
            get; private set;
        }

        public IRegions Regions
        {
            get; private set;
        }

        public IUserAnnotations UserAnnotations
        {
            get
            {
                return _caseWrapper.UserAnnotations;
            }
        }

        public ICprEvents CPREvents
        {
            get
            {
                return _caseWrapper.CprEvents;
            }
        }
        #endregion

        private void Init()
        {
            var device = _deviceEpisodeRef.Value.Device();
            DeviceInfo = new DeviceInfoWrapper(device.ModelType, device.Model, device.SoftwareRevision);
            Events = new EventsWrapper(_deviceEpisodeRef.Value.Events());
            EventTemplates = new EventTemplatesWrapper(_deviceEpisodeRef.Value.EventTemplates());
            FilterAnnotations = new FilterAnnotationsWrapper(_filteredReport.FilterAnnotations);
            PowerOnDateTime = _deviceEpisodeRef.Value.Report().PowerOnDateTime;
        }

        internal void Commit()
        {
            // Each item is cast to LeadWaveformWrapper, which is the only type
            // LeadWaveformsWrapper ever adds.
            foreach (LeadWaveformWrapper leadWaveform in LeadWaveforms)
            {
                leadWaveform.Commit();
            }
        }

        #region IDisposable interface Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing. The copy is deleted only on explicit disposal, when
            // disposing is true.
            if (_isDisposed) return;
            if (disposing && _deviceEpisodeCopy != null)
            {
                ComUtils.DeleteDeviceEpisodeCopy(_deviceEpisodeCopy);
                _deviceEpisodeCopy = null;
            }
            _isDisposed = true;
        }
    }
}
