namespace ObroRo.CSS.ToolBox.SignalProcessing.Batched
{
    /// <summary>
    /// Rebuilds the samples missing between two waveforms.
    /// </summary>
    public interface IWaveformReconstructor
    {
        double[] Interpolate(double[] leftWaveform, double[] rightWaveform, int samplesToInterpolate);
    }
}
