namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// The report items of a body or container. Elements not modelled here are kept as read (XmlElement) and written back unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class ReportItemsType
    {
        [XmlAnyElementAttribute()]
        [XmlElementAttribute("Subreport", typeof(SubreportType))]
        [XmlElementAttribute("Tablix", typeof(TablixType))]
        public object[] Items { get; set; }
    }
}
