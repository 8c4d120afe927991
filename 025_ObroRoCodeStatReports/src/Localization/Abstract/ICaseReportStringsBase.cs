/*
 * Base for the case report section strings, supplying the section caption label.
 */
namespace ObroRo.CodeStat.Reports.Localization.Abstract
{
    internal interface ICaseReportStringsBase
    {
        string CaptionLabel { get; }
    }
}
