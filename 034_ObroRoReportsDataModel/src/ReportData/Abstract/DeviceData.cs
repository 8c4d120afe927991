/*
 * Extends the case-level report data with identity and configuration details of the device behind
 * one report. The base constructor is given the case that owns the report's device patient record,
 * so case fields are filled before device fields. The software revision and configuration string
 * are copied out through a device episode reference, which is disposed as soon as they are read.
 * The report entity itself is kept for later use.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    public abstract class DeviceData : CaseReportData, IDeviceData
    {
        protected DeviceData(IReportEntity reportEntity)
            : base(reportEntity.ParentDevicePatientRecord.ParentCase)
        {
            DeviceType = reportEntity.ParentDevicePatientRecord.DeviceModel.ToLocalizedString(true);
            DeviceSerialNumber = reportEntity.ParentDevicePatientRecord.DeviceSerialNumber;
            DeviceId = reportEntity.ParentDevicePatientRecord.DeviceId;
            // This uses the adjusted power-on time, so any user or system time adjustment flagged
            // in the base class is already applied here.
            PowerOnTime = reportEntity.ParentDevicePatientRecord.PowerOnAdjustedTime;
            ReportEntity = reportEntity;

            // Only the two copied values outlive this block. The reference is disposed at its end
            // even if reading the device throws.
            using (IDeviceEpisodeReference reference = ReportEntity.CreateDeviceEpisodeReference())
            {
                var device = reference.Value.Device();
                SoftwareVersion = device.SoftwareRevision;
                DeviceConfiguration = device.Configuration().ConfigString;
            }
        }

        #region IDeviceData members

        #region Implementation of IDeviceData

        public String DeviceType
        {
            get; 
            private set;
        }

        public String DeviceSerialNumber
        {
            get; 
            private set;
        }

        public String DeviceId
        {
            get; 
            private set;
        }

        public String SoftwareVersion
        {
            get; 
            private set;
        }

        public String DeviceConfiguration
        {
            get; 
            private set;
        }

        public DateTime PowerOnTime
        {
            get; 
            private set;
        }

        public IReportEntity ReportEntity
        {
            get; 
            private set;
        }
        #endregion

        #endregion
    }
}
