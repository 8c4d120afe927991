using System;
using System.Data;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStat.Presentation.Converters;
using ObroRo.Common.Presentation.Converters;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.BusinessLogic;

namespace ObroRo.ReportsDataModel.Entities
{
    /// <summary>
    /// One event log row, built from either an incident event or a case event.
    /// </summary>
    internal class EventLogReportEntity : IEventLogReportEntity
    {
        #region Constructors

        /// <summary>
        /// Incident event report
        /// </summary>
        internal EventLogReportEntity(IIncidentEventEntity incidentEventEntity, DateTime? timeZero)
        {
            // Without a caller-supplied time zero, one is derived from the case: its adjusted
            // start time, else the earliest event time.
            if (timeZero == null)
            {
                timeZero = this.GetTimeZero(incidentEventEntity.ParentIncident.ParentCase);
            }

            // Null when no time zero is known. Negative when the event precedes time zero: a time
            // zero of 10:00:00 and an event at 09:59:30 give -00:00:30.
            this.ElapsedTime = GetElapsedTime(incidentEventEntity.DateTime, timeZero);
            this.ElapsedTimeString = TimeSpanToStringConverter.Convert(this.ElapsedTime);
            this.Description = incidentEventEntity.GetLabel();
            this.RealTime = incidentEventEntity.DateTime;
            this.RealTimeString = CSDateTimeToTimeStringConverter.Convert(this.RealTime);

            // Incident events carry no provider or note. Device, vitals and shock flags keep their
            // defaults.
            this.IsProviderIdVisible = false;
            this.IsNotesVisible = false;
        }

        private static TimeSpan? GetElapsedTime(DateTime dateTime, DateTime? timeZero)
        {
            TimeSpan? elapsedTime = null;
            if (timeZero.HasValue)
            {
                elapsedTime = dateTime - timeZero;
            }

            return elapsedTime;
        }

        /// <summary>
        /// Caseevent report
        /// </summary>
        internal EventLogReportEntity(ICaseEventEntity caseEventEntity, DateTime? timeZero)
        {
            if (timeZero == null)
            {
                timeZero = this.GetTimeZero(caseEventEntity.ParentCase);
            }

            // Only the first ShockWaveform value is read. The flag is set for both Biphasic and
            // Monophasic waveforms and stays false when there is no waveform value.
            var shockWaveform = caseEventEntity.Values.FirstOrDefault(v => v.Type == EventValue.ShockWaveform);
            if (shockWaveform != null)
            {
                var value = shockWaveform.ToEnum<ShockWaveformType>();
                this.IsBiphasicShockEvent = value == ShockWaveformType.BiphasicTruncatedExponential || value == ShockWaveformType.BiphasicGervich || value == ShockWaveformType.Edmark;
            }
            this.IsRosettaAnalysisEvent = caseEventEntity.Type.IsRosettaAnalysisEvent();

            // Elapsed and real times both use the adjusted time, not the device time, so
            // AdjustedTime must have a value here.
            this.ElapsedTime = GetElapsedTime(caseEventEntity.AdjustedTime.Value, timeZero);
            this.ElapsedTimeString = TimeSpanToStringConverter.Convert(this.ElapsedTime);
            this.RealTime = caseEventEntity.AdjustedTime.Value;
            this.RealTimeString = CSDateTimeToTimeStringConverter.Convert(this.RealTime);
            this.Description = caseEventEntity.GetFullSingleLineLabel();

            // Without an owning device record, device fields are empty strings rather than null.
            var owningDevicePatientRecord = caseEventEntity.FindOwningDevicePatientRecord();
            if (owningDevicePatientRecord != null)
            {
                this.DeviceType = owningDevicePatientRecord.DeviceModelString;
                this.DeviceId = owningDevicePatientRecord.DeviceId;
            }
            else
            {
                this.DeviceType = String.Empty;
                this.DeviceId = String.Empty;
            }

            this.HeartRate = VitalGroupFormatter.FormatHRGroup(caseEventEntity);
            this.SpO2 = VitalGroupFormatter.FormatSpO2Group(caseEventEntity);
            this.SpCO = VitalGroupFormatter.FormatSpCOGroup(caseEventEntity);
            this.SpMet = VitalGroupFormatter.FormatSpMetGroup(caseEventEntity);
            this.EtCO2 = VitalGroupFormatter.FormatEtCO2Group(caseEventEntity);
            this.NIBP = VitalGroupFormatter.FormatNIBPGroup(caseEventEntity);
            this.P1 = VitalGroupFormatter.FormatIP1Group(caseEventEntity);
            this.P2 = VitalGroupFormatter.FormatIP2Group(caseEventEntity);
            this.T1 = VitalGroupFormatter.FormatTemperature1Group(caseEventEntity);
            this.T2 = VitalGroupFormatter.FormatTemperature2Group(caseEventEntity);

            this.Note = caseEventEntity.Note;
            this.ProviderId = caseEventEntity.ProviderId;
            // Visibility follows the raw provider id, tested before any type suffix is appended.
            this.IsProviderIdVisible = !string.IsNullOrEmpty(this.ProviderId);
            if (this.IsProviderIdVisible)
            {
                // Single throws InvalidOperationException unless exactly one configured provider
                // has this id. Id "P7" with type "Medic" becomes "P7 (Medic) ", trailing space
                // included.
                var currentEventProvider = caseEventEntity.RepositorySession.ConfigurationAccessor.EventProviders.Single(evtProviderEntity => evtProviderEntity.ProviderId == caseEventEntity.ProviderId);
                if (!string.IsNullOrEmpty(currentEventProvider.Type))
                {
                    this.ProviderId = this.ProviderId + " (" + currentEventProvider.Type + ") ";
                }
            }

            this.IsNotesVisible = !string.IsNullOrEmpty(this.Note);

            // Marked disabled only when the event's CPR meaning is Disabled.
            this.IsEventDisabled = caseEventEntity.GetCPRMeaning() == EventCPRMeaning.Disabled;
        }

        private DateTime? GetTimeZero(ICaseEntity caseEntity)
        {
            ComNullableDateTime caseStartTime = caseEntity.GetAdjustedStartTime();
            if (caseStartTime.HasValue)
            {
                return caseEntity.GetAdjustedStartTime().Value;
            }
            else //Timezero is the first of incidentEvent/caseEvent values
            {
                // Null sorts before any date, so a case event without an adjusted time makes the
                // time zero null. A case with no events also gives null.
                return caseEntity.Incident.IncidentEvents.Select(x => (DateTime?)x.DateTime)
                        .Concat(caseEntity.Events.Select(x => (DateTime?)x.AdjustedTime))
                        .OrderBy(x => x).FirstOrDefault();
            }
        }

        #endregion

        /// <summary>
        /// Gets the elapsed time.
        /// </summary>
        public TimeSpan? ElapsedTime { get; private set; }

        /// <summary>
        /// Gets the real time.
        /// </summary>
        public DateTime RealTime { get; private set; }

        public string RealTimeString { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the device id.
        /// </summary>
        public string DeviceId { get; private set; }

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        public string DeviceType { get; private set; }

        /// <summary>
        /// Gets the heart rate.
        /// </summary>
        public string HeartRate { get; private set; }

        /// <summary>
        /// Gets the sp O2.
        /// </summary>
        public string SpO2 { get; private set; }

        /// <summary>
        /// Gets the sp CO.
        /// </summary>
        public string SpCO { get; private set; }

        /// <summary>
        /// Gets the sp met.
        /// </summary>
        public string SpMet { get; private set; }

        /// <summary>
        /// Gets the et CO2.
        /// </summary>
        public string EtCO2 { get; private set; }

        /// <summary>
        /// Gets the NIBP.
        /// </summary>
        public string NIBP { get; private set; }

        /// <summary>
        /// Gets the C p1.
        /// </summary>
        public string P1 { get; private set; }

        /// <summary>
        /// Gets the C p2.
        /// </summary>
        public string P2 { get; private set; }

        /// <summary>
        /// Gets the temp1.
        /// </summary>
        public string T1 { get; private set; }

        /// <summary>
        /// Gets the Temp2.
        /// </summary>
        public string T2 { get; private set; }

        /// <summary>
        /// Gets the notes.
        /// </summary>
        public string Note { get; private set; }

        /// <summary>
        /// Gets the provider id.
        /// </summary>
        public string ProviderId { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [is notes visible].
        /// </summary>
        /// <value><c>true</c> if [is notes visible]; otherwise, <c>false</c>.</value>
        public bool IsNotesVisible { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [is provider id visible].
        /// </summary>
        /// <value><c>true</c> if [is provider id visible]; otherwise, <c>false</c>.</value>
        public bool IsProviderIdVisible { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [is biphasic shock event].
        /// </summary>
        public bool IsBiphasicShockEvent { get; private set; }

        public string ElapsedTimeString { get; private set; }

        public bool IsEventDisabled { get; private set; }

        public bool IsRosettaAnalysisEvent { get; private set; }
    }
}
