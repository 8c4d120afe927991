/*
 * Builds incident and patient identifiers for a case, and issues process-wide sequential runtime
 * ids. GenerateIncidentAndPatientIds picks the case's most recent device patient record, wraps it
 * in a RecordCache and hands the importing configuration one delegate per value. The configuration
 * then reads only the values it needs. The same cache serves both identifiers, so report data
 * loaded for one is reused for the other.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils;
using System;
using ObroRo.LifeNetSettings.ConfigurationBag;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ImportingSettings.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using System.Linq;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    public static class EntityIdGenerator
    {
        /// <summary>
        /// Guards _lastRuntimeId so that concurrent callers never receive the same value.
        /// </summary>
        private static readonly object RuntimeIdLocker = new object();
        private static long _lastRuntimeId;

        /// <summary>
        /// Returns 1 on the first call in the process, then 2, 3 and so on. The counter is static
        /// and is not persisted, so it starts from 1 again after a restart.
        /// </summary>
        internal static long GenerateRuntimeId()
        {
            lock (RuntimeIdLocker)
            {
                return ++_lastRuntimeId;
            }
        }

        /// <summary>
        /// Holds values from one device patient record. The model, serial number and power-on time
        /// are copied in the constructor. The report-derived ids are read on first demand.
        /// </summary>
        private class RecordCache
        {
            private readonly IDevicePatientRecordEntity _dprEntity;

            private string _dprId;
            private string _deviceSite;
            private string _deviceId;

            public RecordCache(IDevicePatientRecordEntity dprEntity)
            {
                _dprEntity = dprEntity;

                // With no record, the copied values become empty strings and a null time rather
                // than throwing.
                if (dprEntity == null)
                {
                    DeviceModelString = string.Empty;
                    DeviceSerialNumber = string.Empty;
                    PowerOnDeviceTime = null;
                    return;
                }

                DeviceModelString = dprEntity.DeviceModelString;
                DeviceSerialNumber = dprEntity.DeviceSerialNumber;
                PowerOnDeviceTime = dprEntity.PowerOnDeviceTime;
            }

            public string DeviceModelString { get; private set; }

            public string DeviceSerialNumber { get; private set; }

            public DateTime? PowerOnDeviceTime { get; private set; }

            public string DeviceId
            {
                get
                {
                    LazyLoad();

                    return _deviceId;
                }
            }

            public string DprId
            {
                get
                {
                    LazyLoad();

                    return _dprId;
                }
            }

            public string DeviceSite
            {
                get
                {
                    LazyLoad();

                    return _deviceSite;
                }
            }

            /// <summary>
            /// Runs once for all three report-derived properties, using a non-null _dprId as the
            /// "already loaded" flag. If both patient record ids come back null, _dprId stays null
            /// and the next access loads again.
            /// </summary>
            private void LazyLoad()
            {
                if (_dprId != null)
                {
                    return;
                }

                // A record with no reports yields empty strings for all three ids, which also
                // marks the cache as loaded.
                if (_dprEntity == null || _dprEntity.Reports.Count == 0)
                {
                    _dprId = string.Empty;
                    _deviceSite = string.Empty;
                    _deviceId = string.Empty;

                    return;
                }

                // Only the first report is consulted. The episode reference is disposed once the
                // device and report values have been copied out.
                using (var referenceValue = _dprEntity.Reports[0].CreateDeviceEpisodeReference())
                {
                    var device = referenceValue.Value.Device();

                    _deviceSite = device.SiteDescription;
                    _deviceId = device.DeviceDescription;

                    var report = referenceValue.Value.Report();

                    _dprId = report.DisplayedPatientRecordID;

                    // Prefers the displayed id, for example "A-17". When that is null or empty, it
                    // falls back to PatientRecordID.
                    if (string.IsNullOrEmpty(_dprId))
                    {
                        _dprId = report.PatientRecordID;
                    }
                }
            }
        }

        public static void GenerateIncidentAndPatientIds(ICaseEntity @case, bool generateIncidentId,
            bool generatePatientId, ref string incidentId, ref string patientId)
        {
            var config = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings
                .ImportingSettings;

            // Newest power-on time wins: with records at 08:00 and 09:30, the 09:30 record is
            // used. OrderByDescending is stable, so among tied times the earliest in collection
            // order is chosen. An empty collection gives null.
            var lastDprEntity =
                @case.DevicePatientRecords.OrderByDescending(record => record.PowerOnAdjustedTime).FirstOrDefault();

            var recordCache = new RecordCache(lastDprEntity);

            if (generateIncidentId)
            {
                // The user-entered patient id is taken only when the case has a record. Otherwise
                // the delegate supplies an empty string.
                var userPatientId = lastDprEntity != null ? @case.Patient.UserEnteredPatientId : null;

                // The lambdas defer every read, so report loading happens only if the
                // configuration invokes the DeviceId, DeviceSite or DprId delegate. When a flag is
                // false, the matching ref argument is left as the caller passed it.
                incidentId = config.CreateIncidentId(() => recordCache.DeviceModelString,
                    () => recordCache.DeviceSerialNumber,
                    () => recordCache.DeviceId,
                    () => recordCache.DeviceSite,
                    () => recordCache.DprId,
                    () => recordCache.PowerOnDeviceTime,
                    () => userPatientId ?? string.Empty,
                    () => string.Empty);
            }

            if (generatePatientId)
            {
                var userIncidentId = lastDprEntity != null ? @case.Incident.UserEnteredIncidentId : null;

                // Mirrors the incident call with the last two slots swapped. The user-entered
                // incident id goes in the final slot, and the patient slot is empty.
                patientId = config.CreatePatientId(() => recordCache.DeviceModelString,
                    () => recordCache.DeviceSerialNumber,
                    () => recordCache.DeviceId,
                    () => recordCache.DeviceSite,
                    () => recordCache.DprId,
                    () => recordCache.PowerOnDeviceTime,
                    () => string.Empty,
                    () => userIncidentId ?? string.Empty);
            }
        }
    }
}
