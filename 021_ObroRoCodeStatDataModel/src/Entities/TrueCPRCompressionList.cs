using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <summary>
    /// Holds a time sorted list of <see cref="TrueCPRCompressionEntity"/> entities for a specific <see cref="CPRDataEntity"/>.
    /// </summary>
    public class TrueCPRCompressionList : TrackableEntityList<ITrueCPRCompressionEntity>, ITrueCPRCompressionList
    {
        #region Construction

        /// <summary>
        /// Constructs an empty TrueCPR compression list.
        /// </summary>
        /// <param name="parentCPRData"> owner </param>
        public TrueCPRCompressionList(ICPRDataEntity parentCPRData)
            : base(parentCPRData.EntityTreeManager)
        {
            ParentCPRData = parentCPRData;
        }


        /// <summary>
        /// Constructs a TrueCPR compression list and fills it with compression data from the database.
        /// </summary>
        /// <param name="parentCPRData"> owner </param>
        /// <param name="dataReader"> dataReader on load stored procedure, every remaining row is read, dataReader is expected to not be null. </param>
        public TrueCPRCompressionList(ICPRDataEntity parentCPRData, IDataReader dataReader)
            : this(parentCPRData)
        {
            if (dataReader == null)
            {
                throw new ArgumentNullException("dataReader");
            }

            // Every remaining row becomes one compression, added without marking the list as
            // changed, so a freshly loaded list does not count as an edit. Rows keep the reader's
            // order, and nothing here sorts them.
            while (dataReader.Read())
            {
                ForceAddWithoutMarkingAsChanged(new TrueCPRCompressionEntity(parentCPRData, dataReader));
            }
        }


        /// <summary>
        /// Returns a new list owned by parentCPRDataForCopy that holds a copy of each compression
        /// made with CreateCopy. This list is left unchanged.
        /// </summary>
        public ITrueCPRCompressionList CopyItems(ICPRDataEntity parentCPRDataForCopy)
        {
            //create a new list for the copy and set the copy parent
            //Note: this not setting IsEditedByUser because that is already performed by the parent copy.
            var newList = new TrueCPRCompressionList(parentCPRDataForCopy);

            //copy all item ranges
            newList.AddRange(this.Select(c => c.CreateCopy(parentCPRDataForCopy)));
            return newList;
        }
        #endregion


        #region Data

        public ICPRDataEntity ParentCPRData { get; private set; }

        #endregion

        #region Behavior

        /// <summary>
        /// The list counts as edited when at least one compression has DeletedByUser set. An empty
        /// list is never edited.
        /// </summary>
        public bool IsEditedByUser()
        {
            return this.Any(compression => compression.DeletedByUser);
        }

        //compression frame size in +/- seconds.  (0.1 means 0.1 before and after given time so 0.2s total).
        private const double CompressionFrameSize = 0.1;

        /// <summary>
        /// Finds the first compression within the frame around the given device time.
        /// </summary>
        /// <param name="deviceTime"></param>
        /// <returns></returns>
        private TrueCPRCompressionEntity GetCompressionByDeviceTime(DateTime deviceTime)
        {
            // Both frame bounds are inclusive. For a deviceTime of 10.00 s a match may lie
            // anywhere from 9.90 s to 10.10 s.
            DateTime frameBegin = deviceTime.AddSeconds(-CompressionFrameSize);
            DateTime frameEnd = deviceTime.AddSeconds(CompressionFrameSize);

            // Returns the first match in the list's current order, not the nearest one, so when
            // two compressions share a frame the order decides. Returns null when nothing matches
            // or the match is not a TrueCPRCompressionEntity.
            return this.InnerCollection.FirstOrDefault(compression => compression.DeviceTime >= frameBegin && compression.DeviceTime <= frameEnd) as TrueCPRCompressionEntity;
        }

        /// <summary>
        /// The new compression is appended at the end, so the list may leave device time order
        /// until Sort is called.
        /// </summary>
        public ITrueCPRCompressionEntity AddTrueCPRCompression(DateTime deviceTime, Boolean goodRecoil, Int16 depth, Int16 force, Int16 chestHeightHMethod, Int16 chestHeightXDimension, double rate)
        {
            var compression = new TrueCPRCompressionEntity(ParentCPRData, deviceTime, goodRecoil, depth, force, chestHeightHMethod, chestHeightXDimension, rate);        
            Add(compression);
            return compression;
        }

        public void Sort()
        {
            // Orders ascending by DeviceTime.
            Sort((x, y) => x.DeviceTime.CompareTo(y.DeviceTime));
        }

        /// <summary>
        /// Gets a compression for a given device time.  The compression time must lie within the compression frame 
        /// around the given time.  If no such compression is found, then false is returned.
        /// </summary>
        /// <param name="deviceTime"> time to search for. </param>
        /// <param name="compression"> compression found. </param>
        /// <returns> true when compression with the given deviceTime was found. </returns>
        public bool GetCompressionByDeviceTime(DateTime deviceTime, out ITrueCPRCompressionEntity compression)
        {
            compression = GetCompressionByDeviceTime(deviceTime);

            return compression != null;
        }

        #endregion

    }
}
