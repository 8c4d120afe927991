/*
 * Describes one recorded chest compression within CPR data. It holds the device timestamp, depth,
 * force, two chest height measures, a recoil flag and the rate. Unlike the list interfaces around
 * it, it carries no COM attributes.
 */
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using System;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    public interface ITrueCPRCompressionEntity : IWritableEntity, IEntityWithId
    {
        /// <summary>
        /// Copies the compression under the CPR data entity passed in.
        /// </summary>
        ITrueCPRCompressionEntity CreateCopy(ICPRDataEntity parentCPRDataForCopy);

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICPRDataEntity ParentCPRData { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        DateTime DeviceTime { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        short Depth { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        short Force { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        short ChestHeightHMethod { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        short ChestHeightXDimension { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        bool GoodRecoil { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        double Rate { get; }

        /// <summary>
        /// This is the only writable property; every other property here is getter-only.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        bool DeletedByUser { get; set; }
    }
}
