/*
 * Returns a new array of the input's length in which samples inside the given valid intervals keep
 * their values and all others are 0, and the input array is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.Interop.CprAnalysis;
using ObroRo.CodeStatDataModel.BusinessLogic;

namespace ObroRo.CodeStat.CprAnalysis.Algorithm.Compression
{
    /*-----------------------------------------------------------------------*/
    class InvalidDataRemover
    {
        /*-------------------------------------------------------------------*/
        public double[] RemoveInvalidData(double[] input, IEnumerable<SampleInterval> validIntervals)
        {
            var results = new double[input.Length];

            for (var i = 0; i < results.Length; ++i) { results[i] = 0; }

            foreach (var interval in validIntervals)
            {
                // The copy length is clipped at the array end: with 1000 samples, an interval that
                // starts at 900 and holds 200 samples copies only 100.
                Array.Copy(input, interval.StartSample, results, interval.StartSample, 
                    Math.Min(input.Length - interval.StartSample, interval.SampleCount));
            }

            return results;
        }
    }
}
