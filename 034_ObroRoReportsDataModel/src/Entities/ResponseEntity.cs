/*
 * Summarizes response intervals for a group of responders and compares them with a response goal.
 * The base class holds the raw entries and the goal, and an abstract GetDifference defines which
 * interval each subclass measures. Every statistic property projects all raw entries through
 * GetDifference again on each read, then takes the minimum, maximum, median or 90th percentile.
 * The string properties format those values, and Difference sets the 90th percentile against the
 * goal.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ObroRo.Common.Presentation.Converters;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Extensions;

namespace ObroRo.ReportsDataModel.Entities
{
    internal abstract class ResponseEntity : IResponseEntity
    {
        private readonly IEnumerable<IResponseSummaryRawEntity> _rawEntities;
        private readonly TimeSpan                               _responseGoal;

        /// <summary>
        /// ResponderType comes from the first entry only, and RespondersCount includes entries
        /// whose interval is null.
        /// </summary>
        protected ResponseEntity( TimeSpan responseGoal, IEnumerable<IResponseSummaryRawEntity> rawEntities )
        {
            _responseGoal = responseGoal;
            _rawEntities  = rawEntities;
            ResponderType = rawEntities.FirstOrDefault().ResponderType;
            RespondersCount = rawEntities.Count();
        }

        #region Public properties
        public TimeSpan? MinResponseInterval
        {
            
            get
            {
                // LINQ Min and Max on nullable TimeSpan skip null intervals and return null when
                // none has a value.
                return _rawEntities.Select(GetDifference).Min();
            }
        }
        public TimeSpan? MaxResponseInterval
        {
            get
            {
                
                return _rawEntities.Select(GetDifference).Max();
            }
        }
        public TimeSpan? MedianTimeInterval
        {
            get
            {
               // Each statistic enumerates _rawEntities anew, so a lazily built sequence is re-run
               // on every read.
               return _rawEntities.Select(GetDifference).Median(); 
            }
        }
        public TimeSpan? NinetiethTimeInterval
        {
            get
            {
                return _rawEntities.Select(GetDifference).Percentile(90);
            }
        }
        public string MinResponseIntervalString
        {
            get
            {
                return TimeSpanToStringConverter.Convert( MinResponseInterval );
            }
        }
        public string MaxResponseIntervalString
        {
            get
            {
                return TimeSpanToStringConverter.Convert( MaxResponseInterval );
            }
        }
        public string MedianTimeIntervalString
        {
            get
            {
                return TimeSpanToStringConverter.Convert( MedianTimeInterval );
            }
        }
        public string NinetiethTimeIntervalString
        {
            get
            {
                return TimeSpanToStringConverter.Convert( NinetiethTimeInterval );
            }
        }
        public string DifferenceString
        {
                get{ 
                return TimeSpanToStringConverter.Convert( Difference );
            }
        }

        public TimeSpan? Difference
        {
            get
            {
                // Positive means the 90th percentile exceeds the goal: 9:30 against an 8:00 goal
                // gives 1:30. The lifted subtraction yields null when the percentile is null.
                var ninetiethTimeIntervalValue = NinetiethTimeInterval;
                var respGoal = _responseGoal;
                return ninetiethTimeIntervalValue - respGoal;
            }
        }

        public string ResponderType { get; private set; }
        public int    RespondersCount { get; private set; }
        protected abstract TimeSpan? GetDifference( IResponseSummaryRawEntity rawEntity );
        #endregion
    }


    internal class DispatchToArriveSceneResponseEntity : ResponseEntity
    {
        internal DispatchToArriveSceneResponseEntity( TimeSpan responseGoal, IEnumerable<IResponseSummaryRawEntity> rawEntities ) : base(responseGoal, rawEntities )
        {
        }

        /// <summary>
        /// Measures from vehicle dispatch to arrival on scene; this is the interval every statistic
        /// in the base class is built from.
        /// </summary>
        protected override TimeSpan? GetDifference( IResponseSummaryRawEntity rawEntity )
        {
            return rawEntity.ArriveScene - rawEntity.VehicleDispatch;
        }
    }
}
