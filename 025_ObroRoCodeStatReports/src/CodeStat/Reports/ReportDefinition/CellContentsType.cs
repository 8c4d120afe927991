namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// The report item a tablix cell holds. Elements not modelled here are kept as read (XmlElement) and written back unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class CellContentsType
    {
        [XmlAnyElementAttribute()]
        [XmlElementAttribute("Tablix", typeof(TablixType))]
        [XmlChoiceIdentifierAttribute("ItemsElementName")]
        public object[] Items { get; set; }

        [XmlElementAttribute("ItemsElementName")]
        [XmlIgnoreAttribute()]
        public ItemsChoiceType71[] ItemsElementName { get; set; }
    }
}
