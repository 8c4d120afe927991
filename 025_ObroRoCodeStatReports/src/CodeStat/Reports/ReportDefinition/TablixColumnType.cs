namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// A column of a tablix body: its Width (a string). Elements not modelled here are kept as read (XmlElement) and written back unchanged.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public class TablixColumnType
    {
        [XmlAnyElementAttribute()]
        [XmlElementAttribute("Width", typeof(string))]
        public object[] Items { get; set; }
    }
}
