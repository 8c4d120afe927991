namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// A row of a tablix body. Elements not modelled here are kept as read (XmlElement) and written back unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class TablixRowType
    {
        [XmlAnyElementAttribute()]
        [XmlElementAttribute("TablixCells", typeof(TablixCellsType))]
        public object[] Items { get; set; }
    }
}
