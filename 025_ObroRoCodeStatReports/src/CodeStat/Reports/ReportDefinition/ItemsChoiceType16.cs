namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <summary>
    /// Names of the children of Subreport held in SubreportType.Items.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition", IncludeInSchema = false)]
    public enum ItemsChoiceType16
    {
        /// <summary>An element the classes here don't model; it is kept as it was read.</summary>
        [XmlEnumAttribute("##any:")]
        Item,

        Height,

        Left,

        Parameters,

        ReportName,

        Top,

        Width,

        ZIndex,
    }
}
