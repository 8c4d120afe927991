/*
 * Declares the tracked collection of compression entities for one CPR data parent. It offers
 * positional access and appending a compression from raw measurements. It also offers sorting,
 * lookup by device time and a check for user edits.
 */
using System;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    public interface ITrueCPRCompressionList : ITrackableCollection<ITrueCPRCompressionEntity>
    {
        ITrueCPRCompressionList CopyItems(ICPRDataEntity parentCPRDataForCopy);

        new ITrueCPRCompressionEntity this[int index] { get; }

        new int Count { get; }

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICPRDataEntity ParentCPRData { get; }

        bool IsEditedByUser();
        ITrueCPRCompressionEntity AddTrueCPRCompression(DateTime deviceTime, bool goodRecoil, short depth, short force, short chestHeightHMethod, short chestHeightXDimension, double rate);

        void Sort();
        /// <summary>
        /// This is a try-style lookup. The bool result reports whether a compression was found, and
        /// the entity comes back through the out parameter.
        /// </summary>
        bool GetCompressionByDeviceTime(DateTime deviceTime, out ITrueCPRCompressionEntity compression);
    }
}
