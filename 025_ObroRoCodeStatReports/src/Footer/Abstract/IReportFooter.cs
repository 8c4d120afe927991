namespace ObroRo.CodeStat.Reports.Footer.Abstract
{
    using System;

    /// <summary>
    /// Read-only text and timestamp values that implementers supply for a report footer.
    /// </summary>
    public interface IReportFooter
    {
        DateTime ReportGeneration { get; }
        string ReportGenerationString { get; }
        string OrganizationLabel { get; }
        string CopyRightsLabel { get; }
        string AssemblyNameLabel { get; }
        string PageXofY { get; }
    }
}
