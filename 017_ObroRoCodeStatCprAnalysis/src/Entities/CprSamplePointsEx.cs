/*
 * Keeps an ordered list of per-sample flag pairs, valid and promptingForCpr, behind the
 * ICprSamplePoints interface. Add appends a pair, so a pair's list position is its sample index.
 * GetValues and SetValues read or replace an existing position and never grow the list. RatePerSec
 * and SampleZeroDateTime are plain settable values that the list itself does not use.
 */
using System;
using System.Collections.Generic;
using ObroRo.Interop.CprAnalysis;

/*---------------------------------------------------------------------------*/
namespace ObroRo.CodeStat.CprAnalysis.Entities
{
    /*-----------------------------------------------------------------------*/
    public class CprSamplePointsEx : ICprSamplePoints
    {
        /// <summary>
        /// Item1 holds the valid flag and Item2 the promptingForCpr flag.
        /// </summary>
        private readonly List<Tuple<bool, bool>> _tupleList = new List<Tuple<bool, bool>>();

        /*-------------------------------------------------------------------*/
        public void Add(bool valid, bool promptingForCpr)
        {
            _tupleList.Add(new Tuple<bool, bool>(valid, promptingForCpr));
        }

        /*-------------------------------------------------------------------*/
        public int Count { get { return _tupleList.Count; } }

        /*-------------------------------------------------------------------*/
        public void GetValues(int index, out bool valid, out bool promptingForCpr)
        {
            // Indices outside 0 to Count minus 1 raise IndexOutOfRangeException here instead of
            // the list's own exception.
            if (index < 0 || index >= _tupleList.Count)
            {
                throw new IndexOutOfRangeException();
            }
            
            var tuple = _tupleList[index];
            valid = tuple.Item1;
            promptingForCpr = tuple.Item2;
        }

        /*-------------------------------------------------------------------*/
        public double RatePerSec { get; set; }

        /*-------------------------------------------------------------------*/
        public DateTime SampleZeroDateTime { get; set; }

        /*-------------------------------------------------------------------*/
        public void SetValues(int index, bool valid, bool promptingForCpr)
        {
            if (index < 0 || index >= _tupleList.Count)
            {
                throw new IndexOutOfRangeException();
            }

            // Tuples are immutable, so the whole pair is replaced.
            _tupleList[index] = new Tuple<bool, bool>(valid, promptingForCpr);
        }
    }
}
