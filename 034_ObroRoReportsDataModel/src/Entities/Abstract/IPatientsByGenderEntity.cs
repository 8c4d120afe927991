/*
 * Patient count per gender with its display string; comparable, so gender entries can be sorted.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.ReportsDataModel.Entities.Abstract
{
    public interface IPatientsByGenderEntity : IComparable<IPatientsByGenderEntity>
    {
        PatientGender Gender { get; }

        String GenderString { get; }

        int PatientCount { get; }
    }
}
