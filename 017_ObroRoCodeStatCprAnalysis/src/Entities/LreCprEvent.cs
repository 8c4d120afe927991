/*
 * Immutable record of an event with a type, an elapsed time, an optional device time and a
 * description; it can print itself and turn its elapsed time into a zero-based sample index.
 */
using System;
using System.Globalization;
using ObroRo.CodeStat.CprAnalysis.Algorithm.Compression;

/*---------------------------------------------------------------------------*/
namespace ObroRo.CodeStat.CprAnalysis.Entities
{
    /*-----------------------------------------------------------------------*/
    public class LreCprEvent
    {
        /*-------------------------------------------------------------------*/
        public LreCprEvent(LreCprEventType eventType, LreCprTime elapsedTime, DateTime? deviceTime, string description)
        {
            EventType = eventType;
            ElapsedTime = elapsedTime;
            DeviceTime = deviceTime;
            Description = description;
        }

        /*-------------------------------------------------------------------*/
        public LreCprEventType EventType { get; private set; }
        public LreCprTime ElapsedTime { get; private set; }
        public DateTime? DeviceTime { get; private set; }
        public string Description { get; private set; }

        /*-------------------------------------------------------------------*/
        public override string ToString()
        {
            // ElapsedTime prints as its raw string form.
            return String.Format(CultureInfo.InvariantCulture, "[{0}, {1}]", EventType, ElapsedTime);
        }

        /*-------------------------------------------------------------------*/
        public int GetSampleIndex(double sampleRate)
        {
            var index = ElapsedTime.TotalSeconds * sampleRate;
            // Inverse of LreCprTime(index, sampleRate), which divides index + 1 by the rate: 2.0 s
            // at 125 Hz gives 250, so the index is 249. Math.Round sends midpoints to the even
            // neighbour.
            return (int)MathTool.Round(index) - 1;
        }
    }
}
