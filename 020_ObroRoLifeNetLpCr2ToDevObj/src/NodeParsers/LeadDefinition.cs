/*
 * Collects one lead's sampling description into a LeadData value. The lead attribute gives the
 * lead type, each child element sets its own fields, and a nested parser handles the MagicNumbers
 * children. Attribute units are read before the element content, because reading the content moves
 * the reader past the start tag and its attributes. Callers read the result through LeadData after
 * parsing.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.Structures;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers
{
	/// <summary>
    /// Parses the lead definition:
    /// <Lead lead="">
	///     <SampleRate units="Hz">300.0</SampleRate> 
	///     <AmplitudeValuePerBit units="0.01uV">19455</AmplitudeValuePerBit> 
	///     <MagicNumbers><!-- Optional -->
	///         <OverrangeValuePositive>65500</OverrangeValuePositive> 
	///         <OverrangeValueNegative>-65500</OverrangeValueNegative> 
	///         <InvalidValue>-32768</InvalidValue> 
	///     </MagicNumbers>
	///     <SampleType endian="BigEndian">SignedInteger</SampleType> 
	///     <HighPassFrequencyResponse units="Hz">0.05</HighPassFrequencyResponse> <!-- Optional -->
	///     <LowPassFrequencyResponse units="Hz">180</LowPassFrequencyResponse> <!-- Optional -->
	///     <ValidRangeLower>-32766</ValidRangeLower> <!-- Optional -->
	///     <ValidRangeUpper>32765</ValidRangeUpper> <!-- Optional -->
	/// </Lead>
	internal class LeadDefinition : XmlNodeParser
	{
		public LeadData LeadData => _leadData;

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
             Justification = "Its the job of the caller to ensure valid xml reader")]
        protected override void ParseAttributes(XmlReader xmlReader)
		{
			// The lead type comes from the lead attribute of the enclosing element.
			_leadData.Lead = StringToEnumConverter.ToLeadsType(xmlReader["lead"]);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
            Justification = "Its the job of the caller to ensure valid xml reader")]
        protected override bool ParseElement(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "SampleRate":
					// The units attribute must be read here, while the reader is still on the
					// start tag; the content read on the next line moves past it.
					_leadData.SampleRateUnits = StringToEnumConverter.ToFrequencyUnits(xmlReader["units"]);
					// Parsed as a decimal and then converted to a double; for example, "300.0"
					// becomes 300.
					_leadData.SampleRate = (double)xmlReader.ReadElementContentAsDecimal();
					return true;
				case "AmplitudeValuePerBit":
					_leadData.AmplitudeValuePerBitUnits = StringToEnumConverter.ToAmplitudeValuePerBitUnits(xmlReader["units"]);
					// Read as a long and narrowed to uint. With the sample's units of 0.01uV,
					// 19455 means 194.55 µV per bit.
					_leadData.AmplitudeValuePerBit = (uint)xmlReader.ReadElementContentAsLong();
					return true;
				case "SampleType":
					// The byte order comes from the endian attribute and the sample type from the
					// element text.
					_leadData.Endian = StringToEnumConverter.ToEndian(xmlReader["endian"]);
					_leadData.SampleType = StringToEnumConverter.ToSampleType(xmlReader.ReadElementContentAsString());
					return true;
				case "HighPassFrequencyResponse":
					// High-pass units are kept as the raw attribute string, not converted to an
					// enum as SampleRate units are.
					_leadData.HighPassFrequencyResponseUnits = xmlReader["units"];
					_leadData.HighPassFrequencyResponse = (double)xmlReader.ReadElementContentAsDecimal();
					return true;
				case "LowPassFrequencyResponse":
					// Low-pass units are also kept as the raw attribute string.
					_leadData.LowPassFrequencyResponseUnits = xmlReader["units"];
					_leadData.LowPassFrequencyResponse = (double)xmlReader.ReadElementContentAsDecimal();
					return true;
				case "ValidRangeLower":
					// The valid range bounds are stored as longs exactly as given, for example
					// -32766 and 32765.
					_leadData.ValidRangeLower = xmlReader.ReadElementContentAsLong();
					return true;
				case "ValidRangeUpper":
					_leadData.ValidRangeUpper = xmlReader.ReadElementContentAsLong();
					return true;
				case "MagicNumbers":
					// Each MagicNumbers child sets a field on the nested MagicNumbers member of
					// _leadData.
					xmlReader.ParseSubelements(ParseMagicNumbers);
					return true;
				default:
					return false;
			}
		}
		
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
			Justification = "Its the job of the caller to ensure valid xml reader")]
		private bool ParseMagicNumbers(XmlReader xmlReader)
		{
			switch (xmlReader.Name)
			{
				case "OverrangeValuePositive":
					// The overrange and invalid sentinel values are stored as longs, so negative
					// values such as -65500 are kept as given.
					_leadData.MagicNumbers.OverrangeValuePositive = xmlReader.ReadElementContentAsLong();
					return true;
				case "OverrangeValueNegative":
					_leadData.MagicNumbers.OverrangeValueNegative = xmlReader.ReadElementContentAsLong();
					return true;
				case "InvalidValue":
					_leadData.MagicNumbers.InvalidValue = xmlReader.ReadElementContentAsLong();
					return true;
				default:
					return false;
			}
		}

        /// <summary>
        /// Filled in place by the parse methods above; fields not present in the XML keep their
        /// default values.
        /// </summary>
        private LeadData _leadData;
	}
}
