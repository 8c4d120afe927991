namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    /// Provides helper methods for convenient operations with the <see cref="ResponderNumber"/> data.
    /// </summary>
    public static class ResponderNumberExtensions
    {
        #region Public API
        /// <summary>
        /// Returns true if the number is in the range [1,4].
        /// </summary>
        /// <param name="number">Responder number.</param>
        /// <returns><c>true</c> positive responder number; otherwise <c>false</c>.</returns>
        public static bool IsSpecified(this ResponderNumber number)
        {
            // Only the four named responders count as specified. Any other value of the enum
            // returns false.
            switch (number)
            {
                case ResponderNumber.Responder1:
                case ResponderNumber.Responder2:
                case ResponderNumber.Responder3:
                case ResponderNumber.Responder4:
                    return true;
                default:
                    return false;
            }
        }
        #endregion
    }
}
