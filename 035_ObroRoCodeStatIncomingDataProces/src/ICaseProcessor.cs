namespace ObroRo.CodeStat.IncomingDataProcessor
{
    using ObroRo.CodeStatDataModel.Entities.Abstract;

    /// <summary>
    /// Defines a processor that handles a the file tasks invoved in importing
    /// a caseXML file, creating a device context and storing the case in RDBMS.
    /// </summary>
    internal interface ICaseProcessor
    {
        /// <summary>
        /// No result is returned, so any outcome must show on the entity or as an exception.
        /// </summary>
        void ProcessCase(ICaseEntity caseEntity);
    }
}
