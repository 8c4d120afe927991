/*
 * Maps the Parameters element to its Parameter children for XmlSerializer.
 */
namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// Parameters a subreport passes on.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class ParametersType
    {
        /// <summary>
        /// There is no XmlAnyElement member, so any other children are dropped when a report is
        /// read and written back.
        /// </summary>
        [XmlElementAttribute("Parameter")]
        public ParameterType[] Parameter { get; set; }
    }
}
