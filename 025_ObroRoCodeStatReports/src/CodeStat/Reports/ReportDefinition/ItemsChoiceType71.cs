namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// Names of the children of CellContents held in CellContentsType.Items.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition", IncludeInSchema = false)]
    public enum ItemsChoiceType71
    {
        /// <summary>An element the classes here don't model; it is kept as it was read.</summary>
        [XmlEnumAttribute("##any:")]
        Item,

        Tablix,
    }
}
