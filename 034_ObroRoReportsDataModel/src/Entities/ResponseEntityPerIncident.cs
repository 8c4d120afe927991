/*
 * Abstract per-incident row for response reports. The constructor copies the incident id,
 * call-receipt date, responder type and vehicle id from the raw entity and keeps the raw entity
 * and the goal. Each subclass supplies GetActualResponse, which picks the two timestamps to
 * subtract. ActualResponse, Difference and their string forms are recomputed from the stored raw
 * entity on every read, and nothing is cached.
 */
using System;
using ObroRo.Common.Presentation.Converters;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.Entities
{
    internal abstract class ResponseEntityPerIncident : IResponseEntityPerIncident
    {
        private readonly IResponseSummaryRawEntity _rawEntity;
        private readonly TimeSpan _responseGoal;

        internal ResponseEntityPerIncident(TimeSpan responseGoal, IResponseSummaryRawEntity rawEntity)
        {
            _rawEntity = rawEntity;
            IncidentId = rawEntity.IncidentId;
            IncidentDate = rawEntity.CallReceipt;
            // The date string is fixed at construction, even though IncidentDate is nullable.
            IncidentDateString = DateTimeToStringConverter.Convert(IncidentDate);
            ResponderType = rawEntity.ResponderType;
            VehicleId = rawEntity.VehicleId;
            _responseGoal = responseGoal;
        }

        public string IncidentId { get; private set; }
        public DateTime? IncidentDate { get; private set; }
        public string IncidentDateString { get; private set; }
        public string ResponderType { get; private set; }
        public string VehicleId { get; private set; }

        public TimeSpan? ActualResponse
        {
            get { return GetActualResponse(_rawEntity); }
        }

        public TimeSpan? Difference
        {
            get
            {
                var actualResponse = ActualResponse;
                var responseGoal = _responseGoal;

                // A positive value means slower than goal: 9 min against an 8 min goal gives +1
                // min, and 6 min gives -2 min. A null actual response gives null.
                return actualResponse == null ? (TimeSpan?)null : actualResponse.Value - responseGoal;
            }
        }

        public string DifferenceString
        {
            get
            {
                return TimeSpanToStringConverter.Convert(Difference);
            }
        }

        public string ActualResponseString
        {
            get
            {
                return TimeSpanToStringConverter.Convert(ActualResponse);
            }
        }

        /// <summary>
        /// Return null when the span cannot be measured, so that Difference and the strings stay
        /// null too.
        /// </summary>
        protected abstract TimeSpan? GetActualResponse(IResponseSummaryRawEntity rawEntity);
    }
}
