/*
 * Supplies the transport section's labels from LocalizableStrings: the base constructor receives
 * the Transport entry as the caption, and three field labels are filled in the constructor.
 */
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal class TransportResponseSubStrings : CaseReportStringsBase, ITransportResponseSubStrings
    {
        public TransportResponseSubStrings() : base (LocalizableStrings.Transport)
        {
            // Each label is read once here, so the instance keeps the strings returned at
            // construction time.
            this.TransportVehicleLabel          = LocalizableStrings.TransportVehicleLabel;
            this.DepartSceneTimeLabel           = LocalizableStrings.DepartSceneTimeLabel;
            this.ArriveDestinationTimeLabel     = LocalizableStrings.ArriveDestinationTimeLabel;
        }

        #region ITransportResponseSubStrings Members

        public string TransportVehicleLabel { get; private set; }
        public string DepartSceneTimeLabel { get; private set; }
        public string ArriveDestinationTimeLabel { get; private set; }

        #endregion

    }
}
