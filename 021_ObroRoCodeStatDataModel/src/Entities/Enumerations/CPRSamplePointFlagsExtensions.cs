namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    using ObroRo.CodeStatDataModel.Entities.Structures;

    /// <summary>
    /// A static class implementing extension methods.
    /// </summary>
    public static class CPRSamplePointFlagsExtensions
    {
        /// <summary>
        /// Tests if the validDataState flag is present.
        /// </summary>
        /// <param name="flags">This</param>
        /// <returns>True if the validDataState flag is present.</returns>
        public static bool IsValidDataState(this CPRSamplePointFlags flags)
        {
            // ValidDataState is one bit tested on its own, so the event-type bits in the same
            // value do not affect the result.
            return (flags & CPRSamplePointFlags.ValidDataStateFlag) != 0;
        }

        /// <summary>
        /// Tests if the cprPrompted flag is present.
        /// </summary>
        /// <param name="flags">This.</param>
        /// <returns>True if the cprPrompted flag is present.</returns>
        public static bool IsCPRPrompted(this CPRSamplePointFlags flags)
        {
            return (flags & CPRSamplePointFlags.CPRPromptedFlag) != 0;
        }

        /// <summary>
        ///  Returns true iff the sample point has event c-type or event v-type of 'user created' or 'deleted'.
        /// </summary>
        /// <param name="flags">This.</param>
        /// <returns>True if the sample point has event c-type or event v-type of 'user created' or 'deleted'.</returns>
        public static bool IsEditedByUser(this CPRSamplePointFlags flags)
        {
            CPREventCType eventCType = flags.ExtractEventCType();
            CPREventVType eventVType = flags.ExtractEventVType();

            // A sample counts as edited if either the c-type or the v-type alone marks user
            // creation or deletion. The other channel may hold any value.
            return eventCType == CPREventCType.UserCreated
                   || eventCType == CPREventCType.DeletedCDACGenerated
                   || eventVType == CPREventVType.UserCreated
                   || eventVType == CPREventVType.DeletedVDACGenerated;
        }

        /// <summary>
        /// Extracts flags that form event c-type.
        /// </summary>
        /// <param name="flags">This.</param>
        /// <returns>Event c-type.</returns>
        public static CPREventCType ExtractEventCType(this CPRSamplePointFlags flags)
        {
            // The masked bits are cast without a shift, so CPREventCType constants must be defined
            // at the same bit positions as EventCMask.
            return (CPREventCType)(flags & CPRSamplePointFlags.EventCTypeMask);
        }

        /// <summary>
        /// Creates a copy of the given flags with changed event c-type.
        /// </summary>
        /// <param name="flags">This.</param>
        /// <param name="eventType">A new event type.</param>
        /// <returns>The copy of the given flags with changed event c-type.</returns>
        public static CPRSamplePointFlags GetCopyWithChangedCType(this CPRSamplePointFlags flags, CPREventCType eventType)
        {
            // Bits outside EventCMask are kept as they were, and any bits of eventType outside the
            // mask are dropped, so a new c-type cannot disturb the v-type or the other flags.
            return (flags & ~CPRSamplePointFlags.EventCTypeMask) | ((CPRSamplePointFlags)eventType & CPRSamplePointFlags.EventCTypeMask);
        }

        /// <summary>
        /// Extracts flags that form event v-type.
        /// </summary>
        /// <param name="flags">This.</param>
        /// <returns>Event v-type.</returns>
        public static CPREventVType ExtractEventVType(this CPRSamplePointFlags flags)
        {
            // As with the c-type, CPREventVType constants must sit at the bit positions of
            // EventVMask, because no shift is applied.
            return (CPREventVType)(flags & CPRSamplePointFlags.EventVTypeMask);
        }

        /// <summary>
        /// Creates a copy of the given flags with changed event v-type.
        /// </summary>
        /// <param name="flags">This.</param>
        /// <param name="eventType">A new event type.</param>
        /// <returns>The copy of the given flags with changed event v-type.</returns>
        public static CPRSamplePointFlags GetCopyWithChangedVType(this CPRSamplePointFlags flags, CPREventVType eventType)
        {
            return (flags & ~CPRSamplePointFlags.EventVTypeMask) | ((CPRSamplePointFlags)eventType & CPRSamplePointFlags.EventVTypeMask);
        }

        /// <summary>
        /// Composes flags from a set of components.
        /// </summary>
        /// <param name="validDataState">Specifies if valid data state flag is set or not.</param>
        /// <param name="cprPrompted">Specifies if cpr prompted flag is set or not.</param>
        /// <param name="eventCType">Specifies an event c-type.</param>
        /// <param name="eventVType">Specifies an event v-type.</param>
        /// <returns>Composed flags.</returns>
        public static CPRSamplePointFlags ComposeFlags(bool validDataState, bool cprPrompted, CPREventCType eventCType, CPREventVType eventVType)
        {
            CPRSamplePointFlags flags = CPRSamplePointFlags.Empty;

            // The literal 0 converts to the enum implicitly, so a false argument adds no bit.
            flags |= validDataState ? CPRSamplePointFlags.ValidDataStateFlag : 0;
            flags |= cprPrompted ? CPRSamplePointFlags.CPRPromptedFlag : 0;
            // Masking stops an out-of-range event type from setting bits that belong to the other
            // fields.
            flags |= (CPRSamplePointFlags)eventCType & CPRSamplePointFlags.EventCTypeMask;
            flags |= (CPRSamplePointFlags)eventVType & CPRSamplePointFlags.EventVTypeMask;

            return flags;
        }

        /// <summary>
        /// Splits the flags into the four parts that ComposeFlags takes. Bits outside the two
        /// single flags and the two masks are not carried over.
        /// </summary>
        public static CPRSamplePointInfo ToCPRSamplePointInfo(this CPRSamplePointFlags flags)
        {
            return new CPRSamplePointInfo
            {
                ValidDataState = flags.IsValidDataState(),
                CPRPrompted    = flags.IsCPRPrompted(),
                CEventType      = flags.ExtractEventCType(),
                VEventType      = flags.ExtractEventVType(),
            };
        }
    }
}
