/*
 * Builds a ContinuousWave for the impedance lead of a device episode. The episode supplies the
 * samples, the rate, the count scaling and the power-on time. The valid intervals come instead
 * from the per-sample flags in the sample points, whose list index is taken as the sample number.
 */
using System.Collections.Generic;
using ObroRo.CodeStat.CprAnalysis.Entities;
using ObroRo.CodeStat.CprAnalysis.Exceptions;
using ObroRo.CodeStat.CprAnalysis.Resources;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.CprAnalysis;
using ObroRo.Interop.LifenetInterfaceDefs;
using System;

/*---------------------------------------------------------------------------*/
namespace ObroRo.CodeStat.CprAnalysis.Providers
{
    using Wave = ContinuousWave;

    /*-----------------------------------------------------------------------*/
    class DeviceEpisodeWaveProvider : WaveProvider
    {
        /*-------------------------------------------------------------------*/
        readonly IDeviceEpisode  _deviceEpisode;
        readonly ICprSamplePoints _samplePoints;

        /*-------------------------------------------------------------------*/
        public DeviceEpisodeWaveProvider(IDeviceEpisode deviceEpisode, ICprSamplePoints samplePoints)
        {
            _deviceEpisode = deviceEpisode;
            _samplePoints = samplePoints;
        }

        /*-------------------------------------------------------------------*/
        public override Wave LoadContinuousWave(LeadId leadId)
        {
            // Only the impedance lead is supported; any other lead throws NotSupportedException.
            if (leadId != LeadId.Impedance)
            {
                throw new NotSupportedException();
            }

            var segments = new LeadWaveform(_deviceEpisode, leadId);
            var deviceModel = _deviceEpisode.Device().Model;
            var sampleRate = segments.SampleRateHz;
            // Dividing 1000 by the counts per unit turns a raw count into thousandths of a unit;
            // with 100 counts per unit, each count becomes 10.
            var scaleFactor = 1000.0 / segments.CountsPerUnit;
            var waveSegments = segments.Segments;
            var start = segments.PowerOnDeviceTime;

            var validIntervals = FindValidIntervals(_samplePoints);

            return new Wave(deviceModel, sampleRate, scaleFactor, start, waveSegments, validIntervals);
        }

        /*-------------------------------------------------------------------*/
        static IEnumerable<SampleInterval> FindValidIntervals(ICprSamplePoints samplePoints)
        {
            var results = new List<SampleInterval>();
            // Starting as not valid lets a valid flag at index 0 open an interval there.
            bool isLastValid = false;

            int sampleIndex = 0;
            for (int index = 0; index < samplePoints.Count; ++index)
            {
                bool valid, promptingForCpr;
                samplePoints.GetValues(index, out valid, out promptingForCpr);
                // Only changes of the valid flag do anything, and promptingForCpr is read but not
                // used.
                if (valid != isLastValid)
                {
                    if (valid) {
                        sampleIndex = index;
                    }
                    else
                    {
                        // Closes the run at the first invalid index, so the flags F T T F give an
                        // interval that starts at 1 and holds 2 samples.
                        results.Add(new SampleInterval(sampleIndex, index - sampleIndex));
                    }

                    isLastValid = valid;
                }
            }

            // A run still open at the end is closed at Count, and no flags, or no valid flags,
            // give an empty list.
            if (isLastValid) {
                results.Add(new SampleInterval(sampleIndex, samplePoints.Count - sampleIndex));
            }

            return results;
        }
    }
}
