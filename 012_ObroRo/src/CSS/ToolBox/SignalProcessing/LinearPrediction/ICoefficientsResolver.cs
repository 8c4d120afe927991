namespace ObroRo.CSS.ToolBox.SignalProcessing.LinearPrediction
{
    /// <summary>
    /// Finds the linear prediction coefficients of a waveform.
    /// </summary>
    public interface ICoefficientsResolver
    {
        double[] ResolveCoefficients(double[] waveform);
    }
}
