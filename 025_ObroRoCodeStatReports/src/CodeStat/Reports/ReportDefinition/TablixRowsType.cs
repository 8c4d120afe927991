/*
 * Maps TablixRows to its TablixRow children for XmlSerializer; any other children are dropped
 * because there is no XmlAnyElement member.
 */
namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// The rows of a tablix body.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class TablixRowsType
    {
        /// <summary>
        /// The array is typed as object, but each entry is read as a TablixRowType, and only that
        /// type can be written.
        /// </summary>
        [XmlElementAttribute("TablixRow", typeof(TablixRowType))]
        public object[] Items { get; set; }
    }
}
