/*
 * Turns one CPR statistics interval into a CPRStatisticsItem XML element. The constructor copies
 * each interval value once into a typed attribute or element entity, and ToXmlElement then puts
 * them together, so later changes to the interval are not seen. Text values become child elements,
 * while the interval number and the statistics become attributes. The four timestamps pass through
 * ConvertTime, so that the OLE Automation zero time becomes the default DateTime, which the
 * date-time entity treats as empty.
 */
using System;
using System.Xml.Linq;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.Interop.CprAnalysis;

namespace ObroRo.ZalleNo.CaseAccess.CPR
{
	internal class XmlCPRStatisticsItem : XElementEntity
	{
		public const string XmlElementName = "CPRStatisticsItem";

		private const string ResponsibleForCPRElement = "ResponsibleForCPR";

		private const string ReasonForPauseElement = "ReasonForPause";

		private const string IntervalCommentsElement = "IntervalComments";

		private const string IntervalAttribute = "Interval";

		private const string IntervalStartDateTimeAttribute = "IntervalStartDateTime";

		private const string IntervalEndDateTimeAttribute = "IntervalEndDateTime";

		private const string CprStartDateTimeAttribute = "CPRStartDateTime";

		private const string CprEndDateTimeAttribute = "CPREndDateTime";

		private const string AverageCompressionRatePerMinAttribute = "AverageCompressionRatePerMin";

		private const string AverageVentilationRatePerMinAttribute = "AverageVentilationRatePerMin";

		private const string MedianCompressionRatePerMinAttribute = "MedianCompressionRatePerMin";

		private const string MedianVentilationRatePerMinAttribute = "MedianVentilationRatePerMin";

		private const string TotalTimeCompressionsDuringPromptedCprSecAttribute = "TotalTimeCompressionsDuringPromptedCprSec";

		private const string TotalTimeCompressionsDuringValidSecAttribute = "TotalTimeCompressionsDuringValidSec";

		private const string TotalTimeCprDuringPromptedCprSecAttribute = "TotalTimeCprDuringPromptedCprSec";

		private const string TotalTimeCprDuringValidSecAttribute = "TotalTimeCprDuringValidSec";

		private const string TotalTimePromptedCprSecAttribute = "TotalTimePromptedCprSec";

		private const string TotalTimeValidSecAttribute = "TotalTimeValidSec";

		private const string TotalTimeValidExSecAttribute = "TotalTimeValidExSec";

		/// <summary>
		/// Marker time that ConvertTime compares against; any interval timestamp equal to it is
		/// stored as default(DateTime).
		/// </summary>
		private static readonly DateTime EmptyStatisticsTime = DateTime.FromOADate(0.0);

		/// <summary>
		/// Interval number given by the caller, not read from the interval, and always written as
		/// an attribute.
		/// </summary>
		private readonly XIntAttributeEntity _interval;

		/// <summary>
		/// The three text values become child elements and are added only through
		/// XmlHelper.AddOptionalElement.
		/// </summary>
		private readonly XStringElementEntity _responsibleForCPR;

		private readonly XStringElementEntity _reasonForPause;

		private readonly XStringElementEntity _intervalComments;

		/// <summary>
		/// Interval and CPR start and end times, already passed through ConvertTime.
		/// </summary>
		private readonly XDateTimeAttributeEntity _intervalStartDateTime;

		private readonly XDateTimeAttributeEntity _intervalEndDateTime;

		private readonly XDateTimeAttributeEntity _cprStartDateTime;

		private readonly XDateTimeAttributeEntity _cprEndDateTime;

		/// <summary>
		/// Rate and duration statistics; each one is written as an attribute whatever its value,
		/// including 0.
		/// </summary>
		private readonly XDoubleAttributeEntity _avgCompressionRatePerMin;

		private readonly XDoubleAttributeEntity _avgVentilationRatePerMin;

		private readonly XDoubleAttributeEntity _medianCompressionRatePerMin;

		private readonly XDoubleAttributeEntity _medianVentilationRatePerMin;

		private readonly XDoubleAttributeEntity _compressionsTimeDuringPromptedCPRSec;

		private readonly XDoubleAttributeEntity _compressionsDuringValidSec;

		private readonly XDoubleAttributeEntity _totalCPRTimeDuringPromptedCPRSec;

		private readonly XDoubleAttributeEntity _totalCPRTimeDuringValidSec;

		private readonly XDoubleAttributeEntity _totalPromptedCPRTimeSec;

		private readonly XDoubleAttributeEntity _totalTimeValidSec;

		private readonly XDoubleAttributeEntity _totalTimeValidExSec;

		/// <summary>
		/// Throws ArgumentNullException for a null interval before reading any property;
		/// intervalNumber is stored as given, with no range check.
		/// </summary>
		public XmlCPRStatisticsItem(ICprStatisticsInterval statisticsInterval, int intervalNumber)
			: base("CPRStatisticsItem")
		{
			if (statisticsInterval == null)
			{
				throw new ArgumentNullException("statisticsInterval");
			}
			_interval = new XIntAttributeEntity(IntervalAttribute, intervalNumber);
			_responsibleForCPR = new XStringElementEntity(ResponsibleForCPRElement, statisticsInterval.ResponsibleForCPR);
			_reasonForPause = new XStringElementEntity(ReasonForPauseElement, statisticsInterval.ReasonCPRStopped);
			_intervalComments = new XStringElementEntity(IntervalCommentsElement, statisticsInterval.Comments);
			_intervalStartDateTime = new XDateTimeAttributeEntity(IntervalStartDateTimeAttribute, ConvertTime(statisticsInterval.StartTime));
			_intervalEndDateTime = new XDateTimeAttributeEntity(IntervalEndDateTimeAttribute, ConvertTime(statisticsInterval.EndTime));
			_cprStartDateTime = new XDateTimeAttributeEntity(CprStartDateTimeAttribute, ConvertTime(statisticsInterval.CprStarted));
			_cprEndDateTime = new XDateTimeAttributeEntity(CprEndDateTimeAttribute, ConvertTime(statisticsInterval.CprStopped));
			_avgCompressionRatePerMin = new XDoubleAttributeEntity(AverageCompressionRatePerMinAttribute, statisticsInterval.AverageCompressionRatePerMin);
			_avgVentilationRatePerMin = new XDoubleAttributeEntity(AverageVentilationRatePerMinAttribute, statisticsInterval.AverageVentilationRatePerMin);
			_medianCompressionRatePerMin = new XDoubleAttributeEntity(MedianCompressionRatePerMinAttribute, statisticsInterval.MedianCompressionRatePerMin);
			_medianVentilationRatePerMin = new XDoubleAttributeEntity(MedianVentilationRatePerMinAttribute, statisticsInterval.MedianVentilationRatePerMin);
			_compressionsTimeDuringPromptedCPRSec = new XDoubleAttributeEntity(TotalTimeCompressionsDuringPromptedCprSecAttribute, statisticsInterval.TotalTimeCompressionsDuringPromptedCprSec);
			_compressionsDuringValidSec = new XDoubleAttributeEntity(TotalTimeCompressionsDuringValidSecAttribute, statisticsInterval.TotalTimeCompressionsDuringValidSec);
			_totalCPRTimeDuringPromptedCPRSec = new XDoubleAttributeEntity(TotalTimeCprDuringPromptedCprSecAttribute, statisticsInterval.TotalTimeCprDuringPromptedCprSec);
			_totalCPRTimeDuringValidSec = new XDoubleAttributeEntity(TotalTimeCprDuringValidSecAttribute, statisticsInterval.TotalTimeCprDuringValidSec);
			_totalPromptedCPRTimeSec = new XDoubleAttributeEntity(TotalTimePromptedCprSecAttribute, statisticsInterval.TotalTimePromptedCprSec);
			_totalTimeValidSec = new XDoubleAttributeEntity(TotalTimeValidSecAttribute, statisticsInterval.TotalTimeValidSec);
			_totalTimeValidExSec = new XDoubleAttributeEntity(TotalTimeValidExSecAttribute, statisticsInterval.TotalTimeValidExSec);
		}

		/// <summary>
		/// Maps the marker time to default(DateTime) and returns every other value unchanged.
		/// Example: a CprStopped equal to FromOADate(0.0) becomes default(DateTime), whose
		/// XDateTimeAttributeEntity.IsEmpty is true. A real time passes through with its ticks and
		/// Kind intact. DateTime equality compares ticks only, so a marker value of any Kind
		/// matches.
		/// </summary>
		private static DateTime ConvertTime(DateTime dt)
		{
			if (!(dt == EmptyStatisticsTime))
			{
				return dt;
			}
			return default(DateTime);
		}

		/// <summary>
		/// Always reports non-empty, so callers that skip empty entities never drop an item, even
		/// one whose values are all zero or default.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Builds a new element on each call. Text children come first, then the Interval
		/// attribute, then the four optional date attributes, then the eleven statistics attributes
		/// in a fixed order. LINQ to XML keeps attributes in the order they are added, so this
		/// order is the order in the output.
		/// </summary>
		public override XElement ToXmlElement()
		{
			XElement xElement = new XElement(ElementName);
			XmlHelper.AddOptionalElement(xElement, _responsibleForCPR);
			XmlHelper.AddOptionalElement(xElement, _reasonForPause);
			XmlHelper.AddOptionalElement(xElement, _intervalComments);
			xElement.Add(_interval.ToXmlAttribute());
			XmlHelper.AddOptionalAttribute(xElement, _intervalStartDateTime);
			XmlHelper.AddOptionalAttribute(xElement, _intervalEndDateTime);
			XmlHelper.AddOptionalAttribute(xElement, _cprStartDateTime);
			XmlHelper.AddOptionalAttribute(xElement, _cprEndDateTime);
			xElement.Add(_avgCompressionRatePerMin.ToXmlAttribute());
			xElement.Add(_avgVentilationRatePerMin.ToXmlAttribute());
			xElement.Add(_medianCompressionRatePerMin.ToXmlAttribute());
			xElement.Add(_medianVentilationRatePerMin.ToXmlAttribute());
			xElement.Add(_compressionsTimeDuringPromptedCPRSec.ToXmlAttribute());
			xElement.Add(_compressionsDuringValidSec.ToXmlAttribute());
			xElement.Add(_totalCPRTimeDuringPromptedCPRSec.ToXmlAttribute());
			xElement.Add(_totalCPRTimeDuringValidSec.ToXmlAttribute());
			xElement.Add(_totalPromptedCPRTimeSec.ToXmlAttribute());
			xElement.Add(_totalTimeValidSec.ToXmlAttribute());
			xElement.Add(_totalTimeValidExSec.ToXmlAttribute());
			return xElement;
		}
	}
}
