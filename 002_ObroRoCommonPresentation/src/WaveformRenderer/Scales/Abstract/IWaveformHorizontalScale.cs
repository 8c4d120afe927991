/*
 * Maps waveform sample numbers to horizontal pixel positions in a drawing rectangle and reports
 * the sample interval to draw.
 */
using System.Drawing;
using ObroRo.CodeStatDataModel.BusinessLogic;

namespace ObroRo.Common.Presentation.WaveformRenderer.Scales.Abstract
{
    public interface IWaveformHorizontalScale
    {
        bool IsLinear { get; }
        float TimeToHorizontalPosition(RectangleF drawingRectPx, long sampleNumber);
        SampleInterval GetDrawingInterval();
    }
}
