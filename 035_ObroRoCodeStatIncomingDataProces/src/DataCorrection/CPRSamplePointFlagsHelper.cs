using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection
{
    public static class CPRSamplePointFlagsHelper
    {
        /// <summary>
        /// C type: TrueCPR outranks ManualCPR, which outranks Hands. The new type wins when it
        /// ranks at least as high; otherwise the source stays. Example: source ManualCPR with new
        /// Hands stays ManualCPR.
        /// </summary>
        public static CPRSamplePointFlags Merge(CPRSamplePointFlags sourceFlags, CPRSamplePointFlags newFlags)
        {
            CPREventCType sourceFlags_eventCType = sourceFlags.ExtractEventCType();
            CPREventCType newFlags_eventCType = newFlags.ExtractEventCType();
            CPREventCType resultFlags_eventCType =
                (newFlags_eventCType == CPREventCType.TrueCPR)
                || ((newFlags_eventCType == CPREventCType.ManualCPR) && (sourceFlags_eventCType != CPREventCType.TrueCPR))
                || ((newFlags_eventCType == CPREventCType.Hands) && (sourceFlags_eventCType != CPREventCType.TrueCPR) && (sourceFlags_eventCType != CPREventCType.ManualCPR))
                    ? newFlags_eventCType
                    : sourceFlags_eventCType;

            CPREventVType sourceFlags_eventVType = sourceFlags.ExtractEventVType();
            CPREventVType newFlags_eventVType = newFlags.ExtractEventVType();
            // V type: Apply outranks Check, which outranks Check|Resume. The source stays unless
            // the new type outranks it; otherwise the new one wins. Example: source Check with new
            // Apply gives Apply.
            CPREventVType resultFlags_eventVType =
                (sourceFlags_eventVType == CPREventVType.Apply)
                || ((sourceFlags_eventVType == CPREventVType.Check) && (newFlags_eventVType != CPREventVType.Apply))
                || ((sourceFlags_eventVType == (CPREventVType.Check | CPREventVType.Resume)) && (newFlags_eventVType != CPREventVType.Apply) && (newFlags_eventVType != CPREventVType.Check))
                    ? sourceFlags_eventVType
                    : newFlags_eventVType;

            // The valid-data and CPR-prompted states always come from the source.
            return CPRSamplePointFlagsExtensions.ComposeFlags(sourceFlags.IsValidDataState(), sourceFlags.IsCPRPrompted(), resultFlags_eventCType, resultFlags_eventVType);
        }
    }
}
