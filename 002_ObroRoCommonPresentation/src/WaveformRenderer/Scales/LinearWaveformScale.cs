using System.Drawing;
using ObroRo.Common.Presentation.WaveformRenderer.Scales.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser;

namespace ObroRo.Common.Presentation.WaveformRenderer.Scales
{
    /// <summary>
    /// Linear horizontal and vertical scale: WaveformInterval spans the width of the drawing
    /// rectangle, SignalRange its height (MinValue at the bottom, MaxValue at the top).
    /// </summary>
    public abstract class LinearWaveformScale : IWaveformHorizontalScale, IWaveformVerticalScale
    {
        /// <summary>
        /// The samples drawn across the width.
        /// </summary>
        public SampleInterval WaveformInterval { get; protected set; }

        /// <summary>
        /// The sample values drawn across the height. A range whose MinValue is above its MaxValue
        /// draws upside down.
        /// </summary>
        public SignalRange SignalRange { get; protected set; }

        public bool IsLinear
        {
            get { return true; }
        }

        public float TimeToHorizontalPosition(RectangleF drawingRectPx, long sampleNumber)
        {
            return drawingRectPx.Left + (sampleNumber - WaveformInterval.StartSample) * drawingRectPx.Width / WaveformInterval.SampleCount;
        }

        public SampleInterval GetDrawingInterval()
        {
            return WaveformInterval;
        }

        public float SampleValueToVerticalPosition(RectangleF drawingRect, short sampleValue)
        {
            // An empty range puts every value on the middle line.
            if (SignalRange.Amplitude == 0)
            {
                return drawingRect.Top + drawingRect.Height / 2;
            }

            return drawingRect.Bottom - (sampleValue - SignalRange.MinValue) * drawingRect.Height / SignalRange.Amplitude;
        }
    }
}
