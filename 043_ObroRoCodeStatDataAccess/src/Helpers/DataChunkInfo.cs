namespace ObroRo.CodeStatDataAccess.Helpers
{
    using System;
    using System.Data;
    using System.Data.SqlTypes;
    using ObroRo.CodeStatDataModel.Entities;

    /// <summary>
    /// This class provides information about a chunk of data.
    /// </summary>
    internal class DataChunkInfo
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataChunkInfo"/> class.
        /// </summary>
        /// <param name="dataRecord">Data that describe the chunk of data.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="dataRecord"/> is <see langword="null"/>.</para>
        /// </exception>
        public DataChunkInfo(IDataRecord dataRecord)
        {
            if (dataRecord == null)
            {
                throw new System.ArgumentNullException("dataRecord");
            }

            // ChunkNum must be a non-null int and ChunkID a uniqueidentifier. DBNull or another
            // type throws InvalidCastException.
            this.ChunkNum = (int) dataRecord["ChunkNum"];
            this.ChunkId = (Guid) dataRecord["ChunkID"];
        }

        /// <summary>
        /// This builds chunk information without a data record, and the values are not checked.
        /// </summary>
        internal DataChunkInfo(int chunkNum, Guid chunkId)
        {
            this.ChunkNum = chunkNum;
            this.ChunkId = chunkId;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the chunk serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        public int ChunkNum { get; private set; }

        /// <summary>
        /// Gets the chunk id.
        /// </summary>
        /// <value>
        /// The chunk id;
        /// </value>
        public Guid ChunkId { get; private set; }

        #endregion
    }
}
