namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    /// <summary>
    /// A case counted as incomplete in the response summary's incomplete lists.
    /// </summary>
    public interface IIncompleteEntity
    {
        /// <summary>
        /// Gets the case Id.
        /// </summary>
        int CaseId { get; }
    }
}
