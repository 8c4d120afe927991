/*
 * Builds a band-pass FIR kernel from windowed sinc kernels. A low-pass at the low cutoff and a
 * high-pass at the high cutoff, both on the same Blackman window, add up to a band-reject kernel.
 * Subtracting that kernel from a unit spike gives the band-pass. Cutoffs are in cycles per sample,
 * so the caller divides its hertz values by the sample rate, and the kernel is built once in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObroRo.CodeStat.CprAnalysis.Signal
{
    /*-----------------------------------------------------------------------*/
    public class SincFilter
    {
        /*-------------------------------------------------------------------*/
        public SincFilter(int size, double lowFrequencyCutoff, double highFrequencyCutoff)
        {
            var window = MakeWindow(size);
            Kernel = MakeBandPassKernel(
                MakeLowPassKernel(window, lowFrequencyCutoff),
                MakeHighPassKernel(window, highFrequencyCutoff));
        }

        /*-------------------------------------------------------------------*/
        public double[] Kernel { get; private set; }

        /*-------------------------------------------------------------------*/
        static double[] MakeWindow(int size)
        {
            var results = new double[size];

            for (var n = 1; n <= results.Length; ++n)
            {
                // Blackman window over n = 1 to size; at n = size it is 0.42 - 0.5 + 0.08 = 0.
                results[n - 1] = 0.42 - 0.5 * Math.Cos(2 * Math.PI * n / size) + 0.08 * Math.Cos(4 * Math.PI * n / size);
            }

            return results;
        }

        /*-------------------------------------------------------------------*/
        static double[] MakeLowPassKernel(IList<double> window, double lowFrequencyCutoff)
        {
            var length = window.Count;
            var halfLength = length / 2;
            var results = new double[ length ];

            for (var i = 1; i <= results.Length; ++i)
            { 
                // This is a windowed sinc centred at halfLength. At i = length/2 it gives 0/0, and
                // the next line overwrites it.
                results[ i - 1 ] = Math.Sin(2 * Math.PI * lowFrequencyCutoff * (i - halfLength)) / ( i - halfLength ); 
            }
             
            // The value placed at the centre is the limit of sin(2π fc x)/x as x goes to 0; for
            // size 199, halfLength is 99 and this is array index 98.
            results[ (length / 2) - 1 ] = 2 * Math.PI * lowFrequencyCutoff;

            for (var i = 0; i < results.Length; ++i) { results[i] *= window[i]; }

            var sum = results.Sum();

            // Dividing by the sum gives the kernel a gain of 1 at zero frequency.
            for (var i = 0; i < results.Length; ++i) { results[i] /= sum; }

            return results;
        }

        /*-------------------------------------------------------------------*/
        static double[] MakeHighPassKernel(IList<double> window, double highFrequencyCutoff)
        {
            var length = window.Count;
            var halfLength = length / 2;
            var results = new double[length];

            for (var i = 1; i <= results.Length; ++i)
            { 
                results[ i - 1 ] = Math.Sin( 2 * Math.PI * highFrequencyCutoff * ( i - halfLength ) ) / ( i - halfLength ); 
            }

            results[ ( length / 2 ) - 1 ] = 2 * Math.PI * highFrequencyCutoff;

            for (var i = 0; i < results.Length; ++i) { results[i] *= window[i]; }

            var sum = results.Sum();

            // Negating the normalized low-pass and adding 1 at the centre subtracts it from a unit
            // spike, which gives a high-pass with zero gain at zero frequency.
            for (var i = 0; i < results.Length; ++i) { results[i] = -(results[i] / sum); }

            results[ ( length / 2 ) - 1 ] += 1.0;

            return results;
        }

        /*-------------------------------------------------------------------*/
        static double[] MakeBandPassKernel(IList<double> lowPassKernel, IList<double> highPassKernel)
        {
            // Both inputs come from one window here, so their lengths always match.
            if (lowPassKernel.Count != highPassKernel.Count)
            {
                throw new ArgumentException();
            }

            var length = lowPassKernel.Count;
            var results = new double[length];

            // Added together, the two kernels form a band-reject that passes below the low cutoff
            // and above the high one. Negating it and adding 1 at the centre leaves the band
            // between the cutoffs, which needs the low cutoff to be below the high one.
            for (var i = 0; i < results.Length; ++i) { results[i] = -(lowPassKernel[i] + highPassKernel[i]); }

            results[ ( length / 2 ) - 1 ] += 1.0;

            return results;
        }

    }
}
