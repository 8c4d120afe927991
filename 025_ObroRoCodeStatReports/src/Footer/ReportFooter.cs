namespace ObroRo.CodeStat.Reports.Footer
{
    using ObroRo.CodeStat.Reports.Footer.Abstract;
    using ObroRo.CodeStat.Reports.Resources;
    using CSS.ToolBox.ServiceLocator;
    using CSS.ToolBox.ServiceLocator.Abstract;
    using System;
    using System.Reflection;
    using ReportsDataModel.ReportData.Abstract;

    internal class ReportFooter : IReportFooter
    {
        public ReportFooter(IReportData reportData)
        {
            OrganizationLabel = reportData.OrganizationName;
            CopyRightsLabel = ApplicationWideServices.Lookup<IProductInfoService>().CopyrightString;
            AssemblyNameLabel = String.Format("{0} {1}", LocalizableStrings.ComponentName, Assembly.GetExecutingAssembly().GetName().Version);
            PageXofY = LocalizableStrings.PageXofY;
            // The time is taken when the footer is built, so every page shows the same stamp; the
            // string form uses the current culture's default format.
            ReportGeneration = DateTime.Now;
            ReportGenerationString = ReportGeneration.ToString();
        }

        public string OrganizationLabel { get; private set; }

        public string CopyRightsLabel { get; private set; }

        public string AssemblyNameLabel { get; private set; }

        public string PageXofY { get; private set; }

        public DateTime ReportGeneration { get; private set; }

        public string ReportGenerationString { get; private set; }
    }
}
