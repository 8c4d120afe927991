using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStatDataAccess.Abstract
{
    /// <summary>
    /// Basic information about a user of the Code-Stat CaseReview database, who has been authenticated for the using of the database.
    /// </summary>
    [Guid("09185D0B-BD7F-451B-8CB5-5700C60C81A8")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ILoggedUser : IDatabaseUser, ILoggedUserEvents
    {
        /// <summary>
        /// Gets the identifier of the current log on session with the master database.
        /// </summary>
        IPermanentId SessionId { get; }

        /// <summary>
        /// Gets or sets the current database.
        /// </summary>
        IDatabaseEntity CurrentDatabase { get; set; }

        /// <summary>
        /// List of available databases.
        /// </summary>
        IDatabaseList Databases { get; }
    }
}
