/*
 * Combines a database user and its events with a session identifier.
 */
namespace ObroRo.CodeStatDataAccess.Abstract
{
    using ObroRo.CodeStatDataModel.Entities.Abstract;

    public interface ILoggedUser : IDatabaseUser, ILoggedUserEvents
    {
        IPermanentId SessionId { get; }
    }
}
