namespace ObroRo.CSS.ToolBox.SignalProcessing
{
    /// <summary>
    /// Joins two waveforms that overlap by the given number of samples.
    /// </summary>
    public interface IWaveformCombiner
    {
        double[] CombineWaveforms(double[] leftWf, double[] rightWf, int overlapingSamples);
    }
}
