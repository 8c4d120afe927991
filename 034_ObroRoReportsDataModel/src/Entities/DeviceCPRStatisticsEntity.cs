/*
 * Wraps a set of CPR statistics entities, which are handed to the base class, together with the
 * device model they belong to. The model is also exposed as a localized name.
 */
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Entities.Abstract;
using System;
using System.Collections.Generic;

namespace ObroRo.ReportsDataModel.Entities
{
    internal class DeviceCPRStatisticsEntity : CPRStatisticsEntity, IDeviceCPRStatisticsEntity
    {
        #region Constructors

        public DeviceCPRStatisticsEntity(DeviceModel deviceModel, IEnumerable<ICPRStatisticsEntity> statistics)
            : base(statistics)
        {
            if (statistics == null) throw new ArgumentNullException("statistics");
            this.DeviceModel = deviceModel;
        }

        #endregion Constructors

        #region IDeviceCPRStatisticsEntity Implementation

        /// <summary>
        /// DeviceModelString localizes this value again on every access.
        /// </summary>
        public DeviceModel DeviceModel { get; private set; }

        /// <summary>
        /// Gets the localized device name.
        /// </summary>
        public String DeviceModelString { get { return this.DeviceModel.ToLocalizedString(true); } }

        #endregion IDeviceCPRStatisticsEntity Implementation
    }
}
