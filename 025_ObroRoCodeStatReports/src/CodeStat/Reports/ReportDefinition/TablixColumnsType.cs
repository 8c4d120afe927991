/*
 * Maps TablixColumns to its TablixColumn children for XmlSerializer; any other children are
 * dropped because there is no XmlAnyElement member.
 */
namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// The columns of a tablix body.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class TablixColumnsType
    {
        /// <summary>
        /// The array is typed as object, but each entry is read as a TablixColumnType, and only
        /// that type can be written.
        /// </summary>
        [XmlElementAttribute("TablixColumn", typeof(TablixColumnType))]
        public object[] Items { get; set; }
    }
}
