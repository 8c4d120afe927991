namespace ObroRo.CodeStatDataModel
{
    /// <summary>
    /// Values shared by the COM registration attributes of the entity classes.
    /// </summary>
    internal static class Interface
    {
        /// <summary>
        /// The ProgId prefix every entity class of this library is registered under.
        /// </summary>
        public const string ComProgIdPrefix = "RS10v1CsDataModel.";
    }
}
