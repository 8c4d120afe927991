namespace CodeStat.Reports.ReportDefinition
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum ReportParameterTypeUsedInQuery
    {

        /// <remarks/>
        False,

        /// <remarks/>
        True,

        /// <remarks/>
        Auto,
    }
}
