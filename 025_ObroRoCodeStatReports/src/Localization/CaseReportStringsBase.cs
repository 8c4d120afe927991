/*
 * Base for localized report string sets: each subclass passes its caption to the protected
 * constructor, which exposes it read-only as CaptionLabel.
 */
using ObroRo.CodeStat.Reports.Localization.Abstract;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal abstract class CaseReportStringsBase : ICaseReportStringsBase
    {
        protected CaseReportStringsBase(string captionLabel)
        {
            this.CaptionLabel = captionLabel;
        }

        public string CaptionLabel { get; private set; }
    }
}
