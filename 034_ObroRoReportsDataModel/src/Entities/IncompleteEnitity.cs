/*
 * Holds the case id of one incomplete case, set once at construction.
 */
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.Entities
{
  internal class IncompleteEnitity : IIncompleteEntity
  {
    internal IncompleteEnitity(int caseId)
    {
      CaseId = caseId;
    }

    public int CaseId { get; private set; }    
  }
}
