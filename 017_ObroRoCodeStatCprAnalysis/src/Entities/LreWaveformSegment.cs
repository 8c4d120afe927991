/*
 * Wraps a list of samples together with the absolute sample interval they cover, as an
 * IWaveformSegment. IsSignalValid takes an absolute sample number and subtracts
 * Interval.StartSample to index Samples, while CopySamplesTo takes an index straight into Samples.
 * On its first call, TryGetSignalRange scans for the smallest and largest samples that differ from
 * the invalid marker. It caches that result, a null one included, for later calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser;
using ObroRo.CodeStat.CprAnalysis.Resources;
using ObroRo.CodeStatDataModel;

/*---------------------------------------------------------------------------*/
namespace ObroRo.CodeStat.CprAnalysis.Entities
{
    /*-----------------------------------------------------------------------*/
    public class LreWaveformSegment : IWaveformSegment
    {
        #region IWaveformSegment implementation /*----------------------------*/

        /*-------------------------------------------------------------------*/
        public SampleInterval Interval
        {
            get;
            private set;
        }

        /*-------------------------------------------------------------------*/
        public ReadOnlyCollection<short> Samples
        {
            get;
            private set;
        }

        /*-------------------------------------------------------------------*/
        public void CopySamplesTo(long sourceIndex, short[] destinationArray, long destinationIndex, long length)
        {
            for (int i = 0; i < length; ++i)
            {
                // The checked cast throws OverflowException, instead of wrapping, when the index
                // exceeds the int range.
                destinationArray[i + destinationIndex] = Samples[checked((int)(i + sourceIndex))];
            }
        }

        /*-------------------------------------------------------------------*/
        public bool IsSignalValid(long sampleNumber)
        {
            long index = sampleNumber - Interval.StartSample;
            // Contains is tested first, so Samples is only indexed for sample numbers inside the
            // interval.
            return Interval.Contains(sampleNumber)
                && Samples[checked((int)index)] != Constants.WaveformSampleValueInvalid;
        }

        /*-------------------------------------------------------------------*/
        public SignalRange? TryGetSignalRange()
        {
            if (!_signalRangeIsCalculated)
            {
                foreach (var sample in Samples)
                {
                    if (sample != Constants.WaveformSampleValueInvalid)
                    {
                        if (_signalRangeMin == null || _signalRangeMin > sample)
                        {
                            _signalRangeMin = sample;
                        }

                        if (_signalRangeMax == null || _signalRangeMax < sample)
                        {
                            _signalRangeMax = sample;
                        }
                    }
                }

                // Set even when no valid sample was found, so an empty or all-invalid segment is
                // scanned only once.
                _signalRangeIsCalculated = true;
            }

            if (_signalRangeMin == null || _signalRangeMax == null)
            {
                return null;
            }
            else {
                return new SignalRange(_signalRangeMin.Value, _signalRangeMax.Value);
            }
        }

        #endregion

        /*-------------------------------------------------------------------*/
        public LreWaveformSegment(int startSample, int sampleCount, IList<short> dataArray)
        {
            Interval = new SampleInterval(startSample, sampleCount);
            // ReadOnlyCollection wraps the given list without copying it, so later changes to that
            // list show through Samples but do not refresh a range that has already been cached.
            Samples = new ReadOnlyCollection<short>(dataArray);
        }

        /*-------------------------------------------------------------------*/
        bool _signalRangeIsCalculated;
        /// <summary>
        /// These stay null until a valid sample is seen, and a null in either means there is no
        /// range.
        /// </summary>
        short? _signalRangeMin;
        short? _signalRangeMax;
    }
}
