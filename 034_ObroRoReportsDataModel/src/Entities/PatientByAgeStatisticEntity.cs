/*
 * Computes an average age and a patient total across a set of per-age-range rows in its
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.Entities
{
    internal class PatientByAgeStatisticEntity : IPatientByAgeStatisticEntity
    {
        public PatientByAgeStatisticEntity(IEnumerable<IPatientsByAgeEntity> patientsByAgeEntities)
        {
            if (patientsByAgeEntities == null)
            {
                throw new ArgumentNullException("patientsByAgeEntities");
            }

            // Average is an unweighted mean of per-range averages over ranges that have patients.
            // For example, ranges averaging 15 (3 patients) and 45 (1 patient) give 60 / 2 = 30,
            // not the weighted 22.5.
            var averageSum = patientsByAgeEntities.Where(it => it.AgeRange != ReportsDataModel.Enumerations.AgeRange.Unspecified).Sum(it => it.AverageAge);

            var patient = patientsByAgeEntities.Where(it => it.AgeRange != ReportsDataModel.Enumerations.AgeRange.Unspecified
                                                         && it.PatientCount != 0).Count();

            if (patient != 0)
            {
                Average = (float)averageSum / (float)patient;
            }
            else
            {
                Average = 0.0f;
            }

            // Total counts every row, Unspecified ones included.
            Total = patientsByAgeEntities.Sum(it => it.PatientCount);
        }

        public float Average { get; private set; }

        public int Total { get; private set; }
    }
}
