/*
 * Turns one case comment into display text by filling a localized format string with its text,
 * user name and date; the full and compact forms differ only in which format string they use.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Resources;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    public static class CaseCommentFormatter
    {
        public static string Format(ICaseCommentEntity comment)
        {
            return string.Format(LocalizableStrings.CaseCommentFormatString, comment.CommentText, comment.UserName, comment.DateTime);
        }

        public static string FormatCompact(ICaseCommentEntity comment)
        {
            return string.Format(LocalizableStrings.CaseCommentCompactFormatString, comment.CommentText, comment.UserName, comment.DateTime);
        }
    }
}
