namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    using System;
    using ObroRo.CodeStatDataModel.Entities.Abstract;

    /// <summary>
    /// Contains helper methods useful when working with date/time values in local time (CT)
    /// and adjusted time (AT)
    /// </summary>
    public static class TimeHelper
    {
        /// <summary>
        /// Sentinel for an unset case session time. Compare against it with IsCSEmpty rather than
        /// equality.
        /// </summary>
        public static readonly DateTime EmptyDateTime = new DateTime(1800, 01, 01);

        /// <summary>
        /// Treats the time as a case session value, which means that if this time is equal to <see cref="EmptyDateTime"/> constant
        /// or is not greater than it by more than a minute, this method returns true
        /// </summary>
        public static bool IsCSEmpty(this DateTime time)
        {
            // The sentinel and anything up to one minute after it count as empty, and so does any
            // earlier time. For example, 1800-01-01 00:01:00 is empty, but 00:01:01 is not.
            var delta = TimeSpan.FromMinutes(1);
            return time <= EmptyDateTime + delta;
        }

        /// <summary>
        /// Converts the input device time into adjusted time
        /// </summary>
        /// <param name="deviceTime">The device time value</param>
        /// <param name="adjustment">The time adjustment to be made.
        /// For example +2 hours means that device time is 2 hours behind actual time.</param>
        public static DateTime DeviceToAdjusted(this DateTime deviceTime, TimeSpan adjustment)
        {
            return deviceTime + adjustment;
        }

        /// <summary>
        /// Converts the input local time (CT) of the case session into an adjusted time (AT).
        /// In other words, this converts the local inner time of the device into adjusted time,
        /// if the actual user-set device time is known.
        /// <para/>
        /// Example 1. Device time has 2hours delta comparing to actual time
        /// <para/>
        /// CT = 12:00
        /// <para/>
        /// adjustment = +2 hours (device time is 2hours behind the actual time)
        /// <para/>
        /// AT = 14:00
        /// <para/>
        /// Example 2. Device time has -16hours delta comparing to actual time
        /// <para/>
        /// CT = 12:00
        /// <para/>
        /// adjustment = -16 hours (device time is 16 hours ahead of the actual time)
        /// <para/>
        /// AT = 20:00 of the previous day
        /// </summary>
        /// <param name="deviceTime">Device time (CT)</param>
        /// <param name="adjustment">Time adjustment value in days</param>
        /// <returns>Adjusted time (AT)</returns>
        public static DateTime DeviceToAdjusted(this DateTime deviceTime, double adjustment)
        {
            // The adjustment is a fraction of a day, so +2 hours is 2/24 ≈ 0.0833.
            // TimeSpan.FromDays rounds to the nearest millisecond.
            return DeviceToAdjusted(deviceTime, TimeSpan.FromDays(adjustment));
        }

        /// <summary>
        /// Converts the device time (CT) into an adjusted time (AT)
        /// </summary>
        /// <param name="caseEvent">The case event to determine device time adjustment</param>
        /// <returns>Adjusted time (if the owning device patient record is not found, the adjustment is not made,
        /// i.e. adjusted time value equals to device time value)</returns>
        public static DateTime? DeviceToAdjusted(ICaseEventEntity caseEvent)
        {
            var deviceRecord = caseEvent.FindOwningDevicePatientRecord();
            if (deviceRecord != null)
            {
                // A record adjustment of 0.5 days turns a device time of 10:00 into 22:00.
                return (DateTime?)caseEvent.DeviceTime + TimeSpan.FromDays(deviceRecord.ActualTimeAdjustmentInDays);
            }

            return caseEvent.DeviceTime;
        }

        /// <summary>
        /// Converts the input adjusted time to device time (CT).
        /// </summary>
        /// <param name="adjustedTime">The adjusted time</param>
        /// <param name="adjustment">Time adjustment that once should be added to device time to get adjusted time</param>
        /// <returns>Device time (CT)</returns>
        public static DateTime AdjustedToDevice(this DateTime adjustedTime, double adjustment)
        {
            // This is the inverse of DeviceToAdjusted(double). With an adjustment of 2/24, 14:00
            // goes back to 12:00.
            return adjustedTime - TimeSpan.FromDays(adjustment);
        }

        /// <summary>
        /// Converts the adjusted time to device time (CT). (Adjusted Time - Device Time AT-CT)
        /// </summary>
        /// <param name="caseEvent">The case event on which the adjustedTime is based</param>
        /// <param name="adjustedTime">The adjusted time</param>
        /// <returns>Device time (CT)</returns>
        public static DateTime? AdjustedToDevice(ICaseEventEntity caseEvent, DateTime? adjustedTime)
        {
            var deviceRecord = caseEvent.FindOwningDevicePatientRecord();
            if (deviceRecord != null)
            {
                // A null adjustedTime stays null, because lifted subtraction on DateTime? yields
                // null.
                return adjustedTime - TimeSpan.FromDays(deviceRecord.ActualTimeAdjustmentInDays);
            }

            return adjustedTime;
        }

        /// <summary>
        /// Converts the device time from the event to device time of the target report,
        /// i.e. calculates (DT1+AT1) - (DT2+AT2)
        /// </summary>
        /// <param name="eventEntity">Event with device time value owning DT1, AT1</param>
        /// <param name="reportEntity">Report with device time owning DT2,AT2</param>
        /// <returns>Device time converted</returns>
        public static DateTime? EventDeviceTimeToReportDeviceTime(ICaseEventEntity eventEntity, IReportEntity reportEntity)
        {
            // With the same record on both sides, AT1 equals AT2 and the adjustments cancel.
            // ParentDevicePatientRecord must not be null here.
            if (eventEntity.DevicePatientRecordId == reportEntity.ParentDevicePatientRecord.Id)
            {
                return eventEntity.DeviceTime;
            }
            else
            {
                return DPRDeviceTimeToDPRDeviceTime(eventEntity.DeviceTime, eventEntity.FindOwningDevicePatientRecord(), reportEntity.ParentDevicePatientRecord);
            }
        }

        /// <summary>
        /// Takes device time (CT) of the first dpr, applied adjustment<para></para>
        /// Calculates (DT1+AT1) - (DT2+AT2)
        /// </summary>
        /// <param name="dateTime">Device time of the first DPR (DT1)</param>
        /// <param name="dpr1">First DPR AT1</param>
        /// <param name="dpr2">Second DPR AT2</param>
        /// <returns>Date and time with the applied time adjustment.</returns>
        public static DateTime? DPRDeviceTimeToDPRDeviceTime(DateTime? dateTime, IDevicePatientRecordEntity dpr1, IDevicePatientRecordEntity dpr2)
        {
            // A missing record counts as zero adjustment rather than failing.
            double adjustmentInDays1 = dpr1 == null ? 0 : dpr1.ActualTimeAdjustmentInDays;
            double adjustmentInDays2 = dpr2 == null ? 0 : dpr2.ActualTimeAdjustmentInDays;

            if (dateTime.HasValue)
            {
                // With the event record at +0.5 days and the report record at +0.25 days, 10:00
                // becomes 16:00.
                return dateTime.Value.AddDays(adjustmentInDays1 - adjustmentInDays2);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Compares two times, finds the relative offset, compares it to a delta.
        /// </summary>
        public static int CompareWithDelta(this DateTime dateTime, DateTime dateTimeToCompare)
        {
            // Differences under 100 ms count as equal. 12:00:00.05 against 12:00:00.00 gives 0,
            // and a difference of exactly 0.1 s gives 1.
            double timeDifference = (dateTime - dateTimeToCompare).TotalSeconds;
            if (Math.Abs(timeDifference) < 0.1)
            {
                return 0;
            }
            else
            {
                return (timeDifference < 0) ? -1 : 1;
            }
        }

        /// <summary>
        /// Returns start of the day for this date, i.e. date and time 00:00
        /// </summary>
        public static DateTime StartOfDay(this DateTime date)
        {
            // The DateTime constructor leaves Kind as Unspecified, so the input's Kind is lost
            // here and in EndOfDay.
            return new DateTime(date.Year, date.Month, date.Day);
        }

        /// <summary>
        /// Returns start of the day for this date, i.e. date and time 00:00
        /// </summary>
        public static DateTime? StartOfDay(this DateTime? date)
        {
            if (date.HasValue)
            {
                return date.Value.StartOfDay();
            }

            return null;
        }

        /// <summary>
        /// Returns end of the day for the date passed, i.e. date and time 23:59:59:9999
        /// </summary>
        public static DateTime EndOfDay(this DateTime date)
        {
            // Get rid of the time part..
            var result = date.StartOfDay();

            // add one day and subtract one tick to get close to the end of the day..
            result = result.AddDays(1).AddTicks(-1);

            // The result is the last tick of the same day. 10:30 on any day becomes
            // 23:59:59.9999999 of that day.
            return result;
        }

        /// <summary>
        /// Returns end of the day for the date passed, i.e. date and time 23:59:59:9999
        /// </summary>
        public static DateTime? EndOfDay(this DateTime? date)
        {
            if (date.HasValue)
            {
                return date.Value.EndOfDay();
            }

            return null;
        }
    }
}
