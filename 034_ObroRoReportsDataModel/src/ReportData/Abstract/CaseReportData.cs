/*
 * Builds the case-level fields shared by all report data: incident and patient identifiers, the
 * organization name, an optional formatted patient name, a time-adjustment flag and a display age.
 * Everything is read once in the internal constructor from the case entity, and the configuration
 * comes from the application-wide service locator. Device-level subclasses call this constructor
 * through their own base call.
 */
using System;
using System.Linq;
using System.Text;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    public abstract class CaseReportData : ICaseReportData
    {
        #region Constructor(s)

        internal CaseReportData(ICaseEntity caseEntity)
        {
            // The configuration service must already be registered with the locator before any
            // report data is created.
            var configManager = ApplicationWideServices.Lookup<IConfigurationService>();

            IncidentId = caseEntity.Incident.UserEnteredIncidentId;
            PatientId = caseEntity.Patient.UserEnteredPatientId;
            OrganizationName = caseEntity.RepositorySession.ConfigurationAccessor.Settings.Organization;
            
            // When the setting is off, PatientName stays null rather than empty.
            if (configManager.Configuration.FeatureSpecificSettings.CaseReportSettings.ShowPatient)
            {
                var nameStr = new StringBuilder();
                var hasFirstName = !String.IsNullOrEmpty(caseEntity.Patient.Name.FirstName);
                var hasMiddleName = !String.IsNullOrEmpty(caseEntity.Patient.Name.MiddleName);
                var hasLastName = !String.IsNullOrEmpty(caseEntity.Patient.Name.LastName);

                // The name is written as "Last, First Middle". The comma is added only when both
                // the last and first names exist, so last and middle alone give "L M".
                if (hasLastName)
                {
                    nameStr.Append(caseEntity.Patient.Name.LastName);

                    if (hasFirstName)
                    {
                        nameStr.Append(", ");
                    }
                }

                if (hasFirstName)
                {
                    nameStr.Append(caseEntity.Patient.Name.FirstName);
                }

                if (hasMiddleName)
                {
                    // The space separates the middle name from whatever came before it. With only
                    // a middle name, no space is added and the result is just "M".
                    if (hasLastName || hasFirstName)
                    {
                        nameStr.Append(" ");
                    }
                }

                // This append sits outside the check because appending a null or empty string adds
                // nothing to a StringBuilder.
                nameStr.Append(caseEntity.Patient.Name.MiddleName);

                PatientName = nameStr.ToString();
            }

            // True if any device record's time was adjusted by the user or the system.
            IsTimeAdjustmentUsed = caseEntity.DevicePatientRecords.Any(
                dprid => dprid.TimeAdjustmentType == TimeAdjustmentType.User ||
                                            dprid.TimeAdjustmentType == TimeAdjustmentType.System);
            var age = caseEntity.Patient.EffectiveAge;
            // Joins the numeric age and its localized unit with one space, for example "3 "
            // followed by the unit text.
            PatientAge = String.Format("{0} {1}", age.AgeValue, age.Units.ToLocalizedString());
        }

        #endregion

        #region ICaseReportData members

        #region Implementation of ICaseReportData

        public String IncidentId
        {
            get; 
            protected set;
        }
        
        public String PatientId
        {
            get; 
            protected set;
        }

        public String PatientName
        {
            get; 
            protected set;
        }
        
        public Boolean IsTimeAdjustmentUsed
        {
            get; 
            protected set;
        }

        public String PatientAge
        {
            get; 
            protected set;
        }

        /// <summary>
        /// Unlike the other properties, subclasses cannot reassign this one.
        /// </summary>
        public String OrganizationName
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
