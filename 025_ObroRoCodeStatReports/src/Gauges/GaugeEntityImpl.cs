/*
 * Holds one gauge's display data: a label, a numeric value, and median and quartile values kept as
 * preformatted strings. All four are set once through the internal constructor and exposed
 * read-only through IGaugeEntity.
 */
using System;
using ObroRo.CodeStat.Reports.Gauges.Abstract;

namespace ObroRo.CodeStat.Reports.Gauges
{
    internal class GaugeEntityImpl : IGaugeEntity
    {
        internal GaugeEntityImpl(String lblString, Double value, String medianValue, String quartileValue)
        {
            Label = lblString;
            Value = value;
            MedianStringValue = medianValue;
            QuartileStringValue = quartileValue;
        }

        #region Implementation of IGaugeEntity

        public String Label { get; private set; }
        public Double Value { get; private set; }
        public String MedianStringValue { get; private set; }
        public String QuartileStringValue { get; private set; }

        #endregion
    }
}
