/*
 * Returns a copy of the samples in which each interior sample that equals its predecessor becomes
 * the average of its two neighbours.
 */
namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection.Lp20ImpedanceCorrector
{
  internal static class DuplicatedSamplesSmoother
  {
    public static short[] SmoothDuplicates(short[] samples)
    {
      var smoothed = (short[])samples.Clone();

      for (var i = 1; i < samples.Length - 1; i++)
      {
        if (samples[i] == samples[i - 1])
        {
          smoothed[i] = Utils.DoubleToShortSample((samples[i - 1] + samples[i + 1]) / 2.0);
        }
      }

      return smoothed;
    }
  }
}
