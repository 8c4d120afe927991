// Stands in for the interface IReport of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IReport
    {
        IWaveforms Waveforms();
        IRegionMappings RegionMappings();
        IAdditionalData AdditionalData();
        IFilteredReports FilteredReports { get; }
        IInterpretations Interpretations();
        object AudioStream();
        void CopyAudioStreamTo(object targetStream, int length);
        AudioStatus AudioStatus { get; set; }
        ReportType ReportType { get; set; }
        string ReportGUID { get; set; }
        short ReportEventID { get; set; }
        string IncidentID { get; set; }
        string InHospitalLocation { get; set; }
        string PatientRecordID { get; set; }
        string DisplayedPatientRecordID { get; set; }
        DateTime PowerOnDateTime { get; set; }
        double ElapsedTime_days { get; set; }
        double DeviceTimeCorrection_days { get; set; }
        string Comments { get; set; }
        int ReportSweepSpeed { get; set; }
        int ReportGain { get; set; }
    }
}
