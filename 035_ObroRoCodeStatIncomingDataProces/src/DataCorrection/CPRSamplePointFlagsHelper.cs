using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection
{
    public static class CPRSamplePointFlagsHelper
    {
        /// <summary>
        /// C type: CDACGenerated outranks UserCreated, which outranks DeletedCDACGenerated. The new type wins when it
        /// ranks at least as high; otherwise the source stays. Example: source UserCreated with new
        /// DeletedCDACGenerated stays UserCreated.
        /// </summary>
        public static CPRSamplePointFlags Merge(CPRSamplePointFlags sourceFlags, CPRSamplePointFlags newFlags)
        {
            CPREventCType sourceFlags_eventCType = sourceFlags.ExtractEventCType();
            CPREventCType newFlags_eventCType = newFlags.ExtractEventCType();
            CPREventCType resultFlags_eventCType =
                (newFlags_eventCType == CPREventCType.CDACGenerated)
                || ((newFlags_eventCType == CPREventCType.UserCreated) && (sourceFlags_eventCType != CPREventCType.CDACGenerated))
                || ((newFlags_eventCType == CPREventCType.DeletedCDACGenerated) && (sourceFlags_eventCType != CPREventCType.CDACGenerated) && (sourceFlags_eventCType != CPREventCType.UserCreated))
                    ? newFlags_eventCType
                    : sourceFlags_eventCType;

            CPREventVType sourceFlags_eventVType = sourceFlags.ExtractEventVType();
            CPREventVType newFlags_eventVType = newFlags.ExtractEventVType();
            // V type: VDACGenerated outranks UserCreated, which outranks DeletedVDACGenerated. The source stays unless
            // the new type outranks it; otherwise the new one wins. Example: source UserCreated with new
            // VDACGenerated gives VDACGenerated.
            CPREventVType resultFlags_eventVType =
                (sourceFlags_eventVType == CPREventVType.VDACGenerated)
                || ((sourceFlags_eventVType == CPREventVType.UserCreated) && (newFlags_eventVType != CPREventVType.VDACGenerated))
                || ((sourceFlags_eventVType == CPREventVType.DeletedVDACGenerated) && (newFlags_eventVType != CPREventVType.VDACGenerated) && (newFlags_eventVType != CPREventVType.UserCreated))
                    ? sourceFlags_eventVType
                    : newFlags_eventVType;

            // The valid-data and CPR-prompted states always come from the source.
            return CPRSamplePointFlagsExtensions.ComposeFlags(sourceFlags.IsValidDataState(), sourceFlags.IsCPRPrompted(), resultFlags_eventCType, resultFlags_eventVType);
        }
    }
}
