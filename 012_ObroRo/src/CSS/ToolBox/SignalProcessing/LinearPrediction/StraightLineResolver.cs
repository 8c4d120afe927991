/*
 * Always returns the single coefficient -1, which makes the predictor repeat the last sample.
 */
namespace ObroRo.CSS.ToolBox.SignalProcessing.LinearPrediction
{
    public class StraightLineResolver : ICoefficientsResolver
    {
        public double[] ResolveCoefficients(double[] waveform)
        {
            return new[] { -1.0 };
        }
    }
}
