/*
 * Holds a single reason, Default, with value 0, and takes its display text from its localizer.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;


namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("F45EEFED-C5E4-4506-ABA5-660EEDD1F445")]
    [ComVisible(true)]
    [Localizable(typeof(BackPadOutOfPositionReasonLocalizer))]
    public enum BackPadOutOfPositionReason
    {
        Default = 0
    }
}
