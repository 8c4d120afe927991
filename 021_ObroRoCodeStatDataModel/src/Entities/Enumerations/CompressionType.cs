namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    /// <summary>
    /// This enum is not COM-visible, unlike its neighbours, and no member is 0.
    /// </summary>
    public enum CompressionType
    {
        // ReSharper disable once InconsistentNaming
        CDACGenerated = 1,
        // ReSharper disable once InconsistentNaming
        TrueCPRGenerated = 2,
        UserCreated = 3
    }
}
