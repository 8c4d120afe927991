namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// Body of a report: its Height (a string) and its ReportItems. Elements not modelled here are kept as read (XmlElement) and written back unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class BodyType
    {
        [XmlAnyElementAttribute()]
        [XmlElementAttribute("Height", typeof(string))]
        [XmlElementAttribute("ReportItems", typeof(ReportItemsType))]
        public object[] Items { get; set; }
    }
}
