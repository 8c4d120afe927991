/*
 * Supplies the EMS responder captions. The base receives the response vehicle id caption, and this
 * class adds the arrive-scene and arrive-patient captions, all read from localized resources at
 * construction.
 */
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal class RespondersEmsSubStrings : RespondersSubStringsCommon, IRespondersEMSSubStrings
    {
        public RespondersEmsSubStrings()
            : base(LocalizableStrings.ResponseVehicleId)
        {
            ArriveSceneLabel = LocalizableStrings.ArriveSceneLabel;
            ArrivePatientLabel = LocalizableStrings.ArrivePatientLabel;
        }

        public string ArriveSceneLabel { get; private set; }
        public string ArrivePatientLabel { get; private set; }
    }
}
