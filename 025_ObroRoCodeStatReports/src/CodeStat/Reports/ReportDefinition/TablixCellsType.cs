/*
 * Maps TablixCells to its TablixCell children for XmlSerializer; any other children are dropped
 * because there is no XmlAnyElement member.
 */
namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// The cells of a tablix row.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class TablixCellsType
    {
        /// <summary>
        /// The array is typed as object, but each entry is read as a TablixCellType, and only that
        /// type can be written.
        /// </summary>
        [XmlElementAttribute("TablixCell", typeof(TablixCellType))]
        public object[] Items { get; set; }
    }
}
