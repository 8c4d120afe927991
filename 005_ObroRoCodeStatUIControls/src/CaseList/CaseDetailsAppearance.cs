using System;

namespace ObroRo.CodeStat.UI.Controls.CaseList
{
    /// <summary>
    /// Describes an appearance of case details in a case list.
    /// </summary>
    public enum CaseDetailsAppearance
    {
        /// <summary>
        /// Shows no details.
        /// </summary>
        NoDetails,

        /// <summary>
        /// Shows details.
        /// </summary>
        ShowDetails,

        /// <summary>
        /// Shows details with expanded reports pane.
        /// </summary>
        ShowDetailsWithExpandedReportsPane,

        /// <summary>
        /// Shows details with expanded comments pane.
        /// </summary>
        ShowDetailsWithExpandedCommentsPane,

        /// <summary>
        /// Shows details with expanded attachments pane.
        /// </summary>
        ShowDetailsWithExpandedAttachmentsPane,

        /// <summary>
        /// Shows details with all panes expanded.
        /// </summary>
        ShowDetailsWithAllPanesExpanded,
    }

    /// <summary>
    /// Extension methods for the <see cref="CaseDetailsAppearance"/> enum.
    /// </summary>
    public static class CaseDetailsAppearanceExtensions
    {
        /// <summary>
        /// Checks whether an appearance describes a detailed view.
        /// </summary>
        /// <param name="appearance">An appearance to check</param>
        /// <returns>true if the appearance describes a detailed view; false otherwise.</returns>
        public static bool IsDetailedView(this CaseDetailsAppearance appearance)
        {
            // Every appearance except NoDetails is a detailed view.
            switch (appearance)
            {
                case CaseDetailsAppearance.ShowDetails:
                case CaseDetailsAppearance.ShowDetailsWithExpandedReportsPane:
                case CaseDetailsAppearance.ShowDetailsWithExpandedCommentsPane:
                case CaseDetailsAppearance.ShowDetailsWithExpandedAttachmentsPane:
                case CaseDetailsAppearance.ShowDetailsWithAllPanesExpanded:
                    return true;

                case CaseDetailsAppearance.NoDetails:
                    return false;
            }

            // A value outside the enum, such as a cast integer, throws. A new member must be added
            // to this switch or it throws here too.
            throw new ArgumentOutOfRangeException("appearance");
        }
    }
}
