namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// The columns and rows of a tablix. Elements not modelled here are kept as read (XmlElement) and written back unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class TablixBodyType
    {
        [XmlAnyElementAttribute()]
        [XmlElementAttribute("TablixColumns", typeof(TablixColumnsType))]
        [XmlElementAttribute("TablixRows", typeof(TablixRowsType))]
        public object[] Items { get; set; }
    }
}
