using System.Runtime.InteropServices;

namespace ObroRo.SDK.Integration
{
    /// <summary>
    ///     Factory used for creating file processing manager instances
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IFileProcessingManagerFactory))]
    [ProgId("SDK10.FileProcessingManagerFactory")]
    [Guid("E8588617-E66C-4BA9-9F45-FD8DF6BD2D03")]
    public class FileProcessingManagerFactory : SdkObject, IFileProcessingManagerFactory
    {
        #region IFileProcessingManagerFactory Members

        /// <summary>
        ///     Creates file processing manager instance.
        /// </summary>
        /// <param name="destinationDirectory">
        ///     The path to the directory to move processed files to
        /// </param>
        /// <returns>
        ///     The interface for file processing manager retrieved
        /// </returns>
        public IFileProcessingManager CreateFileProcessingManager(string destinationDirectory)
        {
            // With ClassInterfaceType.None, COM clients reach this class only through
            // IFileProcessingManagerFactory. The path is passed on as given; any checking is left
            // to FileProcessingManager.
            return new FileProcessingManager(destinationDirectory);
        }

        /// <summary>
        ///     Creates file processing manager instance.
        /// </summary>
        /// <param name="sourceDirectory">
        ///     The path to the directory to monitor for new case files
        /// </param>
        /// <param name="destinationDirectory">
        ///     The path to the directory to move processed files to
        /// </param>
        /// <returns>
        ///     The interface for file processing manager retrieved
        /// </returns>
        public IFileProcessingManager CreateFileProcessingManager(string sourceDirectory, string destinationDirectory)
        {
            // Both paths are passed on unchanged; this overload also names the directory to
            // monitor.
            return new FileProcessingManager(sourceDirectory, destinationDirectory);
        }

        #endregion
    }
}
