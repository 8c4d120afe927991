/*
 * Holds a duration both as a text form like "PT1H2M3.5S" and as total seconds, and whichever form
 * a constructor receives, the other is derived from it. The index constructor maps a zero-based
 * sample index to seconds using index + 1, matching LreCprEvent.GetSampleIndex. Equality and
 * hashing use both forms, so a parsed "PT2S" and a time built from 2.0 seconds, which prints as
 * "PT2.000000S", are not equal.
 */
using System;
using System.Globalization;

/*---------------------------------------------------------------------------*/
namespace ObroRo.CodeStat.CprAnalysis.Entities
{
    /*-----------------------------------------------------------------------*/
    public class LreCprTime
    {
        /*-------------------------------------------------------------------*/
        public LreCprTime(string rawString)
        {
            RawString = rawString;
            TotalSeconds = GetTotalSeconds(rawString);
        }

        public LreCprTime(double totalSeconds)
        {
            RawString = GetRawString(totalSeconds);
            TotalSeconds = totalSeconds;
        }

        /// <summary>
        /// Index 0 at 125 Hz gives 1/125 = 0.008 s, not 0.
        /// </summary>
        public LreCprTime(int index, double sampleRate) : this((index + 1) / sampleRate) { }

        /*-------------------------------------------------------------------*/
        public string RawString { get; private set; }
        public double TotalSeconds { get; private set; }

        /*-------------------------------------------------------------------*/
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}", RawString);
        }

        /*-------------------------------------------------------------------*/
        public override bool Equals(object obj)
        {
            var other = obj as LreCprTime;

            return other != null
                && RawString.Equals(other.RawString)
                && TotalSeconds.Equals(other.TotalSeconds);
        }

        /*-------------------------------------------------------------------*/
        public override int GetHashCode()
        {
            // Combines both parts, so objects that are equal under Equals get the same hash.
            return RawString.GetHashCode() ^ TotalSeconds.GetHashCode();
        }

        /*-------------------------------------------------------------------*/
        private static double GetTotalSeconds(string value)
        {
            double hours = 0.0, minutes = 0.0, seconds = 0.0;

            // The "PT" prefix is optional; without it, parsing starts at the first character.
            var start = value.StartsWith("PT") ? 2 : 0;
            // Each unit letter is searched for from just after the previous one found, so
            // "PT1H2M3.5S" reads 1 h, 2 min and 3.5 s and gives 3723.5. Absent units stay 0, and a
            // non-numeric piece makes double.Parse throw.
            var end = value.IndexOf('H', start > 0 ? start : 0);
            if (end >= 0)
            {
                hours = double.Parse(value.Substring(start, end - start), CultureInfo.InvariantCulture);
                start = end + 1;
            }

            end = value.IndexOf('M', start > 0 ? start : 0);
            if (end >= 0)
            {
                minutes = double.Parse(value.Substring(start, end - start), CultureInfo.InvariantCulture);
                start = end + 1;
            }

            end = value.IndexOf('S', start > 0 ? start : 0);
            if (end >= 0)
            {
                seconds = double.Parse(value.Substring(start, end - start), CultureInfo.InvariantCulture);
            }

            return hours * 3600.0 + minutes * 60.0 + seconds;
        }

        /*-------------------------------------------------------------------*/
        private static string GetRawString(double totalSeconds)
        {
            // The cast applies to totalSeconds before the division, so hours and minutes are whole
            // numbers while the fraction stays in the seconds: 3723.5 gives "PT1H2M3.500000S".
            var hour = (int)totalSeconds / 3600;
            var d = totalSeconds - hour * 3600;

            var minute = (int)d / 60;
            var second = d - minute * 60;

            var info = CultureInfo.InvariantCulture;
            var hourString = hour > 0 ? string.Format(info, "{0}H", hour) : string.Empty;
            // Minutes are written whenever hours are, even when they are zero: 3605 gives
            // "PT1H0M5.000000S".
            var minuteString = hour > 0 || minute > 0 ? string.Format(info, "{0}M", minute) : string.Empty;
            var secondString = string.Format(info, "{0:F6}S", second);

            return string.Format(info, "PT{0}{1}{2}", hourString, minuteString, secondString);
        }
    }
}
