using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections.ObjectModel;

namespace ObroRo.CodeStatDataAccess.Helpers
{
    /// <summary>
    /// Represents information about a chunk of the binary data object.
    /// </summary>
    internal class BinaryDataInfo
    {
        /// <summary>
        /// List of the data chunks of this object.
        /// </summary>
        private readonly List<DataChunkInfo> _chunks;

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryDataInfo"/> class based upon information retrieved from <paramref name="dataReader"/>.
        /// </summary>
        /// <param name="dataReader">The <see cref="IDataReader"/> object from which the value of this property is retrieved.</param>
        /// <exception cref="ArgumentNullException"><paramref name="dataReader"/> is <see langword="null"/>.</exception>
        public BinaryDataInfo(IDataReader dataReader)
        {
            if (dataReader == null)
            {
                throw new ArgumentNullException("dataReader");
            }

            // Chunks keep the order in which the reader returns rows. That order decides which
            // chunk supplies FileId.
            _chunks = new List<DataChunkInfo>();

            // Consumes every remaining row, so the reader is exhausted afterwards. No rows gives
            // an object whose Exists is false.
            while (dataReader.Read())
            {
                _chunks.Add(new DataChunkInfo(dataReader));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryDataInfo"/> class based upon collection of <see cref="DataChunkInfo"/> objects.
        /// </summary>
        /// <param name="chunks">Collection of <see cref="DataChunkInfo"/> objects, which constitute this binary object.</param>
        public BinaryDataInfo(IEnumerable<DataChunkInfo> chunks)
        {
            if (chunks == null)
            {
                throw new ArgumentNullException("chunks");
            }

            // The sequence is copied, so later changes to the caller's collection do not reach
            // this object.
            _chunks = new List<DataChunkInfo>(chunks);
        }

        /// <summary>
        /// Gets the file ID.
        /// </summary>
        /// <value>The ID of the file.</value>
        public Guid FileId
        {
            get
            {
                // With no chunks the result is Guid.Empty. Otherwise it is the ChunkId of the
                // first chunk, not a separate file key.
                DataChunkInfo chunk = _chunks.FirstOrDefault();
                return (chunk != null) ? chunk.ChunkId : Guid.Empty;
            }
        }

        /// <summary>
        /// Gets whether the data exist.
        /// </summary>
        /// <value><see langword="true"/> if the object exist; otherwise, <see langword="false"/>.</value>
        public bool Exists
        {
            get
            {
                return (_chunks.Count > 0);
            }
        }

        /// <summary>
        /// Gets the collection of data chunks.
        /// </summary>
        /// <value>Collection of chunks of binary data.</value>
        public ReadOnlyCollection<DataChunkInfo> Chunks
        {
            get
            {
                // A new read-only wrapper over the internal list on each call, so callers can read
                // the chunks but cannot add or remove them.
                return new ReadOnlyCollection<DataChunkInfo>(_chunks);
            }
        }
    }
}
