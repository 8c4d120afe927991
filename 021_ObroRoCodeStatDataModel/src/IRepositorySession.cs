namespace ObroRo.CodeStatDataModel
{
    using System.Runtime.InteropServices;
    using System.Windows.Threading;
    using ObroRo.Interop.LifenetInterfaceDefs;

    //COMVISIBLE: Visibility changed for COM CodeGen
    /// <summary>
    /// Defines methods for getting data (<see cref="ObroRo.CodeStatDataModel.ICaseDataAccessor"/>) and configuration (<see cref="ObroRo.CodeStatDataModel.IConfigurationAccessor"/>).</summary>
    [Guid("53A9DA67-07C2-4420-941F-0F075AC282E0")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRepositorySession
    {
        #region PUBLIC INTERFACE

        /// <summary>
        /// Hidden from COM, so COM clients see only configuration; case data is reached from .NET
        /// only.
        /// </summary>
        [ComVisible(false)]
        ICaseDataAccessor CaseDataAccessor { get; }

        IConfigurationAccessor ConfigurationAccessor { get; }

        bool IsRepositoryWritable();

        string UserFullName { get; }

        /// <summary>
        /// A WindowsBase Dispatcher, so callers can queue work for the session through it.
        /// </summary>
        Dispatcher SessionDispatcher { get; }

        CaseStorageType StorageType { get; }
        #endregion
    }
}
