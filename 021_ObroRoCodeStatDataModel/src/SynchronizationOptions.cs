namespace ObroRo.CodeStatDataModel
{
    using System;
    using System.Runtime.InteropServices;

    #region Enumerations

    //COMVISIBLE : added for documentation purposes
    /// <summary>
    /// Defines what to do if an error occurs at synchronizing in <see cref="IConfigurationAccessor"/>.</summary>
    [ComVisible(true)]
    [Guid("04A82017-E250-4CA0-B7EC-7442BB5D9F7A")]
    [Flags]
    public enum SynchronizationOptions
    {
        /// <summary>Nothing special happens, the repository is simply reloaded and if any of the tables which the local data is originating from has changed, an error is thrown.</summary>
        Default = 0x0,
        /// <summary>Nothing special happens, when an error is thrown, the user is simply notified and repository is <b>NOT RELOADED</b>.</summary>
        DoNotReload = 0x1,
        /// <summary>When an error occurs, the local changed made to data are rejected and row is used as is in the repository.</summary>
        OnErrorRejectLocalChanges = 0x2,
        /// <summary>As the last thing, curently changed entities are rejected ie. <see cref="ObroRo.CodeStatDataModel.Abstract.IChangeable.MarkAsSaved"/> is called.</summary>
        RejectChanges = 0x4,
        /// <summary>The changes are written without a database transaction of their own.</summary>
        NoTransaction = 0x8,
    }
    #endregion
}
