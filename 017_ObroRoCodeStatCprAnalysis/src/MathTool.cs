/*
 * Static numeric helpers: a sign function that passes NaN through, a rounding wrapper, and integer
 * minimum and maximum that return the right argument when both are equal.
 */
using System;

namespace ObroRo.CodeStat.CprAnalysis
{
    /*-----------------------------------------------------------------------*/
    sealed class MathTool
    {
        /*-------------------------------------------------------------------*/
        public static double Sign(double value)
        {
            if (double.IsNaN(value))
            {
                return double.NaN;
            }
            else if (value < 0.0)
            {
                return -1.0;
            }
            else if (value > 0.0)
            {
                return 1.0;
            }
            else
            {
                // Both 0.0 and -0.0 land here, since neither compares below or above 0.0.
                return 0.0;
            }
        }

        /*-------------------------------------------------------------------*/
        public static double Round(double value)
        {
            // Math.Round with no mode rounds midpoints to the even neighbour, so 2.5 gives 2 and
            // 3.5 gives 4; callers such as the filter-size and gap calculations get this rounding.
            return Math.Round(value);
        }

        /*-------------------------------------------------------------------*/
        public static int Min(int left, int right)
        {
            if (left < right)
            {
                return left;
            }
            else
            {
                return right;
            }
        }

        /*-------------------------------------------------------------------*/
        public static int Max(int left, int right)
        {
            if (left > right)
            {
                return left;
            }
            else
            {
                return right;
            }
        }

        /*-------------------------------------------------------------------*/
        public MathTool() { }
    }
}
