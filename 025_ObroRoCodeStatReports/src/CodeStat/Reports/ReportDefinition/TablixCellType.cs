namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// A cell of a tablix row. Elements not modelled here are kept as read (XmlElement) and written back unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class TablixCellType
    {
        [XmlAnyElementAttribute()]
        [XmlElementAttribute("CellContents", typeof(CellContentsType))]
        public object[] Items { get; set; }
    }
}
