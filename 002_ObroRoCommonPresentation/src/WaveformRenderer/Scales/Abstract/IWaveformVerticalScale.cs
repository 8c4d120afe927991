/*
 * Maps a 16-bit sample value to a vertical position within a drawing rectangle.
 */
using System.Drawing;

namespace ObroRo.Common.Presentation.WaveformRenderer.Scales.Abstract
{
    public interface IWaveformVerticalScale
    {
        bool IsLinear { get; }
        float SampleValueToVerticalPosition(RectangleF drawingRect, short sampleValue);
    }
}
