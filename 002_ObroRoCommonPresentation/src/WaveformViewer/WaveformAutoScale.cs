using System;
using ObroRo.Common.Presentation.WaveformRenderer.Scales;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser;
using TimeInterval = ObroRo.CodeStatDataModel.TimeInterval;
using Math = System.Math;

namespace ObroRo.Common.Presentation.WaveformViewer
{
    /// <summary>
    /// Linear scale whose horizontal window comes from the rendering interval and whose vertical
    /// range depends on the lead type.
    /// </summary>
    public sealed class WaveformAutoScale : LinearWaveformScale
    {
        #region Constructor

        /// <summary>
        /// Builds lead waveform scale according to a lead type and the interval defined on the lead waveform.
        /// </summary>
        /// <param name="waveform">The lead waveform to get auto-scaling properties from.</param>
        /// <param name="renderingInterval">The time interval to render.</param>
        public WaveformAutoScale(LeadWaveform waveform, TimeInterval renderingInterval)
        {
            WaveformInterval = waveform.TimeIntervalToSampleInterval(renderingInterval);
            // The vertical range depends only on the lead, not the interval, so changing the
            // interval never rescales vertically.
            SignalRange = CalculateSignalRange(waveform);
        }

        #endregion

        /// <summary>
        /// Returns calibration range for each lead.
        /// </summary>
        private static SignalRange CalculateSignalRange(LeadWaveform waveform)
        {
            var leadType = waveform.LeadId.ToLeadType();
            switch (leadType)
            {
                case Lead_Type.LEADTYPE_ECG:
                case Lead_Type.LEADTYPE_PADDLES:
                    var min = (short)Math.Round(-0.001*waveform.CountsPerUnit);
                    var max = (short)Math.Round(0.002*waveform.CountsPerUnit);
                    return new SignalRange(min, max);
                case Lead_Type.LEAD_CC3:
                    // CC3 uses a symmetric 0.75 unit window, e.g. 200 counts per unit gives -150
                    // to 150.
                    var min_ecgpulse = (short)Math.Round(-0.75 * waveform.CountsPerUnit);
                    var max_ecgpulse = (short)Math.Round(0.75 * waveform.CountsPerUnit);
                    return new SignalRange(min_ecgpulse, max_ecgpulse);
                default:
                    // Other leads use their own range when one exists, else 0 to 0.
                    var signalRange = waveform.TryGetSignalRange().GetValueOrDefault(new SignalRange(0, 0));

// ReSharper disable once CSharpWarnings::CS0618
                    signalRange = InflateSignalRange(signalRange, 1.2f);

                    // For leads where IsDeptLead holds, min and max are swapped, so the scale runs
                    // the other way.
                    if(leadType.IsDeptLead())
                    {
                        signalRange = new SignalRange(signalRange.MaxValue, signalRange.MinValue);
                    }

                    return signalRange;
            }
        }

        /// <summary>
        /// Maximizes calibration range in each lead to its max and min.
        /// </summary>
        /// <param name="signalRange"> signalrange for calculation(max and mix) </param>
        /// <param name="multiplier">multiplier used in calculation - recommended min 1.2</param>
        /// <returns>modified new calibration bounds</returns>
        [Obsolete("Only temporarily, until a new shared component is created: this is a duplicate function from the disc export module")]
        private static SignalRange InflateSignalRange(SignalRange signalRange, float multiplier)
        {
            // Each side widens by (multiplier - 1) times Amplitude, e.g. Amplitude 200 with 1.2
            // widens -100..100 to -140..140.
            var buffer = (int)Math.Round(signalRange.Amplitude * multiplier - signalRange.Amplitude);
            var minValue = signalRange.MinValue - buffer;
            var maxValue = signalRange.MaxValue + buffer;
            // Clamping keeps bounds widened past the Int16 limits from wrapping to the opposite
            // sign.
            return new SignalRange(ReduceToInt16(minValue), ReduceToInt16(maxValue));
        }

        /// <summary>
        /// Saturates to the short range, e.g. 40000 becomes 32767 and -40000 becomes -32768.
        /// </summary>
        private static short ReduceToInt16(int value)
        {
            if(value < -32768)
            {
                return -32768;
            }
            if(value > 32767)
            {
                return 32767;
            }
            return (short)value;
        }
    }
}
