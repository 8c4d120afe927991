namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// A table, matrix or list. Elements not modelled here are kept as read (XmlElement) and written back unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class TablixType
    {
        [XmlAnyElementAttribute()]
        [XmlElementAttribute("TablixBody", typeof(TablixBodyType))]
        public object[] Items { get; set; }

        [XmlAttributeAttribute()]
        public string Name { get; set; }
    }
}
