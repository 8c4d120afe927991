using System;

namespace ObroRo.CSS.ToolBox.FileCache
{
    /// <summary>
    ///     Represents cache settings.
    /// </summary>
    public class CacheSettings
    {
        /// <summary>
        /// The defaults are 1000 files, 100 MB (104,857,600 bytes) of cache, and 400 MB
        /// (419,430,400 bytes) of desired free disk space.
        /// </summary>
        private int _maxCachedFiles = 1000;
        private long _maxCacheSize = 100 * 1024 * 1024;
        private long _desiredFreeDiskSpace = 400 * 1024 * 1024;
        /// <summary>
        /// The cleaner reads this object on every wait, so a change applies from its next wait.
        /// </summary>
        private TimeSpan _forcedCleanupTimeout = TimeSpan.FromMinutes(5);

        /// <summary>
        ///     Gets or sets maximum count of cached files.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     The value is less than 1.
        /// </exception>
        public int MaxCachedFiles
        {
            get
            {
                return _maxCachedFiles;
            }
            set
            {
                // Zero and negative values are rejected, so at least one file is allowed.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                _maxCachedFiles = value;
            }
        }

        /// <summary>
        ///     Gets or sets maximum cache size in bytes.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     The value is less than 1.
        /// </exception>
        public long MaxCacheSize
        {
            get
            {
                return _maxCacheSize;
            }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                _maxCacheSize = value;
            }
        }

        /// <summary>
        ///     Gets or sets desired free disk space.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     The value is less than 1.
        /// </exception>
        public long DesiredFreeDiskSpace
        {
            get
            {
                return _desiredFreeDiskSpace;
            }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                _desiredFreeDiskSpace = value;
            }
        }

        /// <summary>
        ///     Gets or sets timeout for forced cache cleanup.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     The value is less than zero.
        /// </exception>
        public TimeSpan ForcedCleanupTimeout
        {
            get
            {
                return _forcedCleanupTimeout;
            }
            set
            {
                // Zero is accepted, which makes the cleaner's wait return immediately.
                if (value < TimeSpan.Zero)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }

                _forcedCleanupTimeout = value;
            }
        }
    }
}
