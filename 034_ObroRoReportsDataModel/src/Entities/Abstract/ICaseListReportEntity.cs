/*
 * One case-list row: patient, incident and device identifiers, status and notes, with the start
 * time as both DateTime and string.
 */
using System;

namespace ObroRo.ReportsDataModel.Entities.Abstract{
    public interface ICaseListReportEntity{
        string PatientName{get;}
        string PatientId{get;}
        string IncidentId{get;}
        DateTime CaseStartTime{get;}
        string CaseStartTimeString{get;}
        string DeviceType{get;}
        string DeviceId{get;}
        string Status{get;}
        string Notes{get;}
    }
}
