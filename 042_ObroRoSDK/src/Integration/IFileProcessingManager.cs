using System;
using System.Runtime.InteropServices;


namespace ObroRo.SDK.Integration
{
    /// <summary>
    /// <para>Interface IFileProcessingManager is hosted by ActiveX control belonging to the External.NET control assembly.</para>
    /// <para>It is implemented by the SdkIntegration native assembly.</para>
    /// <seealso cref="ObroRo.SDK.Integration.FileProcessingManager"/>
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true), Guid("3288A771-32A6-4B12-9132-882699F0F1CC")]
    public interface IFileProcessingManager : IDisposable
    {
        /// <summary>
        /// The files are an ISet, so the same ISdkFile is never listed twice.
        /// </summary>
        ISdkFileSet Files { get; }
        void ExecuteSynchronized(Action action);

        #region Events
        /// <summary>
        /// These event names match the members of IFileProcessingManagerEvents; keep the two in
        /// step when renaming. Dispose the manager when finished.
        /// </summary>
        event EventHandler<FileListChangedEventArgs> FileAdded;
        event EventHandler<FileListChangedEventArgs> FileDeleted;     
        
        #endregion
    }

    /// <summary>
    /// <para>Interface IFileProcessingManagerEvents is hosted by ActiveX control</para>
    /// <para>belonging to the External.NET control assembly.</para>
    /// <para>It is implemented by the SdkIntegration native assembly.</para>
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComVisible(true), Guid("EB469148-0264-4AEA-ACD1-C717DDE47C05")]
    public interface IFileProcessingManagerEvents
    {
        /// <summary>
        /// Late-bound COM clients call these handlers by DispId, so the numbers 1 and 2 must stay
        /// fixed.
        /// </summary>
        [DispId(1)]
        void FileAdded(object sender, FileListChangedEventArgs args);

        [DispId(2)]
        void FileDeleted(object sender, FileListChangedEventArgs args);
    }
}
