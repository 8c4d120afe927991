namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// A subreport item: position, the name of the report it shows, and its parameters. Elements not modelled here are kept as read (XmlElement) and written back unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class SubreportType
    {
        [XmlAnyElementAttribute()]
        [XmlElementAttribute("Height", typeof(string))]
        [XmlElementAttribute("Left", typeof(string))]
        [XmlElementAttribute("Parameters", typeof(ParametersType))]
        [XmlElementAttribute("ReportName", typeof(string))]
        [XmlElementAttribute("Top", typeof(string))]
        [XmlElementAttribute("Width", typeof(string))]
        [XmlElementAttribute("ZIndex", typeof(uint))]
        [XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items { get; set; }

        [XmlElementAttribute("ItemsElementName")]
        [XmlIgnoreAttribute()]
        public ItemsChoiceType16[] ItemsElementName { get; set; }

        [XmlAttributeAttribute()]
        public string Name { get; set; }
    }
}
