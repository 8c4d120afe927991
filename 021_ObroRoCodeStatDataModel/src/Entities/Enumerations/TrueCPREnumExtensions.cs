/*
 * Turns each of eight TrueCPR high-level states into its localized display name.
 */
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    public static class TrueCPREnumExtensions
    {
        public static string ToLocalizedString(this TrueCPRHighLevelState state)
        {
            switch (state)
            {
                case TrueCPRHighLevelState.eInitialization: return LocalizableEventRelatedStrings.TrueCPRHighLevelStateInitialization;
                case TrueCPRHighLevelState.eFeedback: return LocalizableEventRelatedStrings.TrueCPRHighLevelStateFeedback;
                case TrueCPRHighLevelState.eService: return LocalizableEventRelatedStrings.TrueCPRHighLevelStateService;
                case TrueCPRHighLevelState.eShutdown: return LocalizableEventRelatedStrings.TrueCPRHighLevelStateShutdown;
                case TrueCPRHighLevelState.ePostEventReviewSummary: return LocalizableEventRelatedStrings.TrueCPRHighLevelStatePostEventReviewSummary;
                case TrueCPRHighLevelState.eAlert: return LocalizableEventRelatedStrings.TrueCPRHighLevelStateAlertState;
                case TrueCPRHighLevelState.eInitializeService: return LocalizableEventRelatedStrings.TrueCPRHighLevelStateInitializeForService;
                case TrueCPRHighLevelState.eDspRecovery: return LocalizableEventRelatedStrings.TrueCPRHighLevelStateDSPRecovery;
                // States not listed fall back to the enum's ToString, which gives the member name,
                // or the number for an undefined value, instead of throwing.
                default: return state.ToString();
            }
        }
    }
}
