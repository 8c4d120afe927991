namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// A parameter a subreport passes on: its name and value (or Omit). Elements not modelled here are kept as read (XmlElement) and written back unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class ParameterType
    {
        [XmlAnyElementAttribute()]
        [XmlElementAttribute("Omit", typeof(string))]
        [XmlElementAttribute("Value", typeof(string))]
        [XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items { get; set; }

        [XmlElementAttribute("ItemsElementName")]
        [XmlIgnoreAttribute()]
        public ItemsChoiceType5[] ItemsElementName { get; set; }

        [XmlAttributeAttribute()]
        public string Name { get; set; }
    }
}
