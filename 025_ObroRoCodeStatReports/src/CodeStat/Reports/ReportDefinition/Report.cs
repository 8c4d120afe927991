namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Root of a report definition (RDL 2008). Elements not modelled here are kept as read (XmlElement) and written back unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    [XmlRootAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition", IsNullable = false)]
    public class Report
    {
        [XmlAnyElementAttribute()]
        [XmlElementAttribute("Body", typeof(BodyType))]
        [XmlElementAttribute("Page", typeof(PageType))]
        [XmlElementAttribute("Width", typeof(string))]
        [XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items { get; set; }

        [XmlElementAttribute("ItemsElementName")]
        [XmlIgnoreAttribute()]
        public ItemsChoiceType80[] ItemsElementName { get; set; }

        [XmlAnyAttributeAttribute()]
        public XmlAttribute[] AnyAttr { get; set; }
    }
}
