using System;
using System.Collections.Generic;
using ObroRo.Interop.ECGFilterLib;

namespace ECGFilterManager.Wrappers
{
    /// <summary>
    /// CPR Event implementation.
    /// </summary>
    internal class CprEventWrapper : ICprEvent
    {
        #region Data

        private readonly CprEventType _cprEventType;
        private readonly DateTime _dateTime;
        private readonly int _eventKey;
        /// <summary>
        /// The dictionary is stored by reference, so later changes by the caller show through
        /// GetEventValue.
        /// </summary>
        private readonly Dictionary<CprEventValue, String> _values;

        #endregion

        #region CTORs

        /// <summary>
        /// Creates a new instance of the <see cref="CprEventWrapper"/> class.
        /// </summary>
        /// <param name="cprEventType"></param>
        /// <param name="dateTime"></param>
        /// <remarks>
        /// Recommended constructor for event resulting from COcrAnalysisEvents
        /// </remarks>
        public CprEventWrapper(CprEventType cprEventType, DateTime dateTime)
            : this(cprEventType, dateTime, -1, new Dictionary<CprEventValue, string>())
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CprEventWrapper"/> class.
        /// </summary>
        /// <param name="cprEventType"></param>
        /// <param name="dateTime"></param>
        /// <param name="eventId">Related event Id</param>
        /// <param name="values"></param>
        public CprEventWrapper(CprEventType cprEventType, DateTime dateTime, int eventId, Dictionary<CprEventValue, String> values)
        {
            _cprEventType = cprEventType;
            _dateTime = dateTime;
            _eventKey = eventId;
            _values = values;
        }

        #endregion

        #region ICprEvent Members

        public DateTime DateTime
        {
            get { return _dateTime; }
        }

        public int EventId
        {
            get { return _eventKey; }
            // CPR events are read-only to filters; this setter and SetEventValue throw
            // NotSupportedException.
            set { throw new NotSupportedException(); }
        }

        public string GetEventValue(CprEventValue eventValue)
        {
            // A value that is not present comes back as an empty string rather than throwing.
            if (!_values.ContainsKey(eventValue))
                return String.Empty;
            return _values[eventValue];
        }

        public void SetEventValue(CprEventValue eventValue, string pVal)
        {
            throw new NotSupportedException();
        }

        public CprEventType Type
        {
            get { return _cprEventType; }
        }

        #endregion
    }
}
