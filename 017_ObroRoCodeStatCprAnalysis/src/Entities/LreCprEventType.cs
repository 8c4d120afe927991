/*
 * Names the kinds of CPR-related events this code uses, from valid-data state changes and
 * compressions to rhythm, defibrillation, alarms, battery and power events.
 */
namespace ObroRo.CodeStat.CprAnalysis.Entities
{
    /// <summary>
    /// Release event definitions
    /// </summary>
    public enum LreCprEventType
    {
        ValidDataStateStart,
        ValidDataStateStop,
        Rosc,
        EndRosc,
        ChestCompression,
        PowerOn,
        Gain,
        LeadChange,
        InitialRhythm,
        LeadsOnRegion,
        SaturationCleared,
        StartCPR,
        VitalSigns,
        ChargeComplete,
        Defib,
        DefibPostShock,
        StopCPR,
        SaturationEntered,
        NDGEUserAnnotation,
        Print,
        AlarmApnea,
        ChargeRemoved,
        LowBattery,
        PowerOff
    }

}
