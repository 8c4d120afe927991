/*
 * One age-range bucket of a patient distribution; IComparable lets a list of buckets be sorted.
 */
using System;
using ObroRo.ReportsDataModel.Enumerations;

namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    public interface IPatientsByAgeEntity : IComparable<IPatientsByAgeEntity>
    {
        AgeRange AgeRange { get; }
        int PatientCount { get; }
        int AverageAge { get; }
        string AgeRangeString { get; }
    }
}
