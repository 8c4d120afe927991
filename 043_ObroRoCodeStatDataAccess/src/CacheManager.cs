/*
 * Serves device episodes and case attachments as file references from one process-wide file cache.
 * The static constructor reads the master-database cache limits from the configuration service
 * once and builds a single FileCacheManager that every instance shares. Each request first looks
 * up a BinaryDataInfo and refuses data that does not exist. It then keys the cache by that info's
 * FileId and hands the writer or download delegate to FileCacheManager.GetFile instead of fetching
 * the bytes here.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using ObroRo.CodeStatDataAccess.Exceptions;
using ObroRo.CodeStatDataAccess.Helpers;
using ObroRo.CodeStatDataAccess.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CSS.ToolBox.FileCache;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Database.Abstract;

namespace ObroRo.CodeStatDataAccess
{
    /// <summary>
    /// Encapsulates access to memory/file cache manager.
    /// </summary>
    internal class CacheManager
    {
        /// <summary>
        /// Static, so all CacheManager instances and all sessions read and fill the same cache
        /// directory and limits.
        /// </summary>
        private static readonly FileCacheManager FileCacheManager;

        /// <summary>
        /// Runs once, before first use of the type, and needs the configuration service to be
        /// registered by then; an exception here makes the type unusable for the rest of the
        /// process.
        /// </summary>
        static CacheManager()
        {
            var settings = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.MasterDatabase;
            var cacheSettings = new CacheSettings
                {
                    MaxCachedFiles        = settings.MaxCachedFiles,
                    MaxCacheSize          = settings.MaxCacheSize,
                    DesiredFreeDiskSpace  = settings.DesiredFreeDiskSpace,
                    ForcedCleanupTimeout  = settings.ForcedCleanupTimeout
                };

            FileCacheManager = new FileCacheManager(cacheSettings);
        }

        #region Public functions

        /// <summary>
        /// Thin wrapper that selects the device-episode info lookup and the download routine for
        /// the shared private pipeline.
        /// </summary>
        public ICachedFileReference GetDeviceEpisodeFile(SqlConnection connection, IPermanentId sessionId,
            int reportPersistentId)
        {
            return GetBinaryFile(connection, sessionId, reportPersistentId,
                                  DatabaseHelper.GetDeviceEpisodeInfo, 
                                  DatabaseHelper.GetDeviceEpisode);
        }

        /// <summary>
        /// Same pipeline as GetDeviceEpisodeFile, with the case-attachment info and data routines.
        /// </summary>
        public ICachedFileReference GetCaseAttachmentFile(SqlConnection connection, IPermanentId sessionId,
            int attachmentPersistentId)
        {
            return GetBinaryFile(connection, sessionId, attachmentPersistentId,
                                  DatabaseHelper.GetCaseAttachmentInfo, 
                                  DatabaseHelper.GetCaseAttachmentData);
        }

        /// <summary>
        /// Gets file reference with binary data provided by <paramref name="fileWriter" />.
        /// </summary>
        /// <param name="fileInfo">Info about binary data</param>
        /// <param name="fileWriter">Delegate used to obtain binary data</param>
        /// <returns>File reference</returns>
        public ICachedFileReference GetBinaryFile(BinaryDataInfo fileInfo, Action<FileInfo> fileWriter)
        {
            // The caller supplies the info here, so the existence check is repeated for this entry
            // point.
            if (!fileInfo.Exists)
            {
                throw new DataModelException(NonLocalizableStrings.DataDoesNotExist);
            }
            
            var dataFileName = GetDataFileName(fileInfo);

            // fileWriter is passed through to the cache rather than called here.
            return FileCacheManager.GetFile(dataFileName, fileWriter);
        }

        #endregion

        #region Private functions

        private static ICachedFileReference GetBinaryFile(SqlConnection connection, IPermanentId sessionId,
            int entityPersistentId,
            Func<SqlConnection, IPermanentId, int, BinaryDataInfo> getInfoDelegate,
            Action<SqlConnection, IPermanentId, int, BinaryDataInfo, Stream> downloadDelegate)
        {
            // An entity that has never been saved has no stored data, so this is rejected before
            // any database work.
            if (entityPersistentId == Constants.EmptyPersistentEntityId)
            {
                throw new BusinessLogicException(NonLocalizableStrings.DataRequestedForNewEntity);
            }

            // The info lookup and the later download both run on the caller's connection and
            // session.
            var fileInfo = getInfoDelegate(connection, sessionId, entityPersistentId);

            if (!fileInfo.Exists)
            {
                throw new DataModelException(NonLocalizableStrings.DataDoesNotExist);
            }

            var dataFileName = GetDataFileName(fileInfo);

            // The lambda captures the connection, session, id and info. The download therefore
            // runs on the caller's connection at whatever moment GetFile invokes it.
            return FileCacheManager.GetFile(dataFileName, (Stream f) => downloadDelegate(connection, sessionId, entityPersistentId, fileInfo, f));
        }

        /// <summary>
        /// Gets a data file name.
        /// </summary>
        private static string GetDataFileName(BinaryDataInfo fileInfo)
        {
            // Both a null info and an empty FileId raise ArgumentNullException.
            if (fileInfo == null || fileInfo.FileId == Guid.Empty)
            {
                throw new ArgumentNullException("fileInfo");
            }

            // Format "N" gives 32 hex digits with no hyphens or braces, so the file name depends
            // only on FileId. Two entities with the same FileId map to the same cache entry.
            return fileInfo.FileId.ToString("N");
        }

        #endregion
        
    }
}
