namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    /// Extensions for <see cref="CPREventCType"/>
    /// </summary>
    public static class CPREventCTypesExtensions
    {
        #region Public Methods

        /// <summary>
        /// Returns whether the current event type is one in which a CPREventC is considered present.
        /// </summary>
        /// <param name="eventType">Info type.</param>
        /// <returns>True if event type is one which is considered to have a CPREventC present, false if not.</returns>
        public static bool IsEventCPresent(this CPREventCType eventType)
        {
            // Only these two types count as present. Every other value, including members added
            // later, returns false.
            return eventType == CPREventCType.UserCreated
                || eventType == CPREventCType.CDACGenerated;
        }

        #endregion
    }
}
