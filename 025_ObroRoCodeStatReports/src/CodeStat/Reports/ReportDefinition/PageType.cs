namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// Page layout of a report (size, margins, header and footer). Elements not modelled here are kept as read (XmlElement) and written back unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class PageType
    {
        [XmlAnyElementAttribute()]
        [XmlElementAttribute("PageHeight", typeof(string))]
        [XmlElementAttribute("PageWidth", typeof(string))]
        [XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items { get; set; }

        [XmlElementAttribute("ItemsElementName")]
        [XmlIgnoreAttribute()]
        public ItemsChoiceType77[] ItemsElementName { get; set; }
    }
}
