/*
 * Read-only collection of CPR events handed to ECG filters, built entirely in the constructor.
 * When the report has CPR data, it adds one event per compression and one per ventilation sample.
 * It then adds each bound case event that has a device time and a CPR meaning, with that event's
 * values stored as strings keyed by value type. Finally it sorts everything by time. The mutating
 * ICprEvents members all throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.ECGFilterLib;

namespace ECGFilterManager.Wrappers
{
    internal class CprEventsWrapper : ComCollectionBase<ICprEvent>, ICprEvents
    {
        internal CprEventsWrapper(IReportEntity reportEntity)
        {
            if (reportEntity.HasCPRData)
            {
                AddCEvents(reportEntity.CPRData);
                AddVEvents(reportEntity.CPRData);
            }
            // Numbering starts at 1 and advances only for case events that are actually added. Of
            // three bound events where the second has no device time, the first gets 1 and the
            // third gets 2. Compression and ventilation events carry no index.
            int eventIndex = 1;
            foreach (ICaseEventEntity caseEvent in reportEntity.SelectBoundEvents())
            {
                if (!caseEvent.DeviceTime.HasValue) continue;
                var eventType = caseEvent.GetCPRMeaning().ToCPREventType();
                // Events whose meaning maps to the null/deleted type are skipped.
                if (eventType == ObroRo.Interop.CprAnalysis.CprEventType.CPR_EVENT_NULL_DELETED) continue;
                var values = LoadCprEventValue(caseEvent);
                ItemCollection.Add(new CprEventWrapper(
                    CprEventEnumConverter.GetMappedValue(eventType), caseEvent.DeviceTime.Value, eventIndex++, values));
            }
            // List.Sort is not stable, so events with equal times may end up in any order relative
            // to each other.
            ItemCollection.Sort(CompareCprEvents);
        }

        private static Dictionary<CprEventValue, string> LoadCprEventValue(ICaseEventEntity caseEvent)
        {
            var result = new Dictionary<CprEventValue, string>();
            // Walks the value definitions of the event's template rather than the stored values.
            // Every defined value therefore gets an entry, filled with a default when the event
            // lacks it.
            foreach (ObroRo.CodeStatDataModel.Entities.Templates.Abstract.IEventValueEntityTemplate valueTemplate in caseEvent.Template.Values)
            {
                LoadCprEventValueInt(result, caseEvent, valueTemplate);
            }
            return result;
        }

        private static void LoadCprEventValueInt(Dictionary<CprEventValue, string> dictionary,
            ICaseEventEntity caseEvent, ObroRo.CodeStatDataModel.Entities.Templates.Abstract.IEventValueEntityTemplate valueTemplate)
        {
            var cprValueType = valueTemplate.ValueType.ToCPREventValueType();
            // Value types that map to the unknown-results type are left out of the dictionary.
            if (cprValueType == ObroRo.Interop.CprAnalysis.CprEventValue.CPR_EVENT_VALUE_RESULTS_UNKNOWN) return;
            var value = caseEvent.Values.ByType(valueTemplate.ValueType);
            object obj;
            if (value != null)
            {
                obj = value.Value;
            }
            else
            {
                // A missing value gets a default by data type. Int becomes "0", Boolean becomes
                // "False", and String becomes the empty string. Any other data type throws,
                // which fails construction of the whole collection.
                switch (valueTemplate.DataType)
                {
                    case EventValueDataType.Int32:
                        obj = 0;
                        break;
                    case EventValueDataType.Boolean:
                        obj = false;
                        break;
                    case EventValueDataType.String:
                        obj = null;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            // Dictionary.Add throws if two templates map to the same CPR value type. Conversion
            // uses the invariant culture, so 1234 becomes "1234" with no group separator.
            dictionary.Add(CprEventEnumConverter.GetMappedValue(cprValueType), Convert.ToString(obj, CultureInfo.InvariantCulture));
        }

        private void AddCEvents(ICPRDataEntity cprData)
        {
            // Adds one CPR event per compression, at its device time.
            ItemCollection.AddRange(from compression in cprData.Compressions
                                    select new CprEventWrapper(CprEventType.CprEventCPR, compression.DeviceTime));
        }

        private void AddVEvents(ICPRDataEntity cprData)
        {
            // Only samples with V (ventilation) events are taken. Each sample number is converted
            // to a device time.
            var vAidSamples = cprData.CVDACResult.CPRSamplePoints.SelectSamplesWithEvents(CPREventFilter.EventsV);
            ItemCollection.AddRange(from sampleNumber in vAidSamples
                                    select new CprEventWrapper(CprEventType.CprEventVashVentilation, cprData.CVDACResult.SampleNumberToDeviceTime(sampleNumber, true)));
        }

        private static int CompareCprEvents(ICprEvent event1, ICprEvent event2)
        {
            // Orders events by ascending time.
            return DateTime.Compare(event1.DateTime, event2.DateTime);
        }

        #region ICprEvents interface Members
        /// <summary>
        /// Filters may read this collection but not change it; each mutating member throws.
        /// </summary>
        public ICprEvent Add(DateTime eventDateTime, CprEventType eventType)
        {
            throw new NotSupportedException();
        }

        public void Delete(int index)
        {
            throw new NotSupportedException();
        }

        public ICprEvent AddCopy(ICprEvent pISourceEvent)
        {
            throw new NotSupportedException();
        }

        public void Remove(ICprEvent cprEvent)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
