namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    /// <summary>
    /// These enum values are based on the impedance measurement log file entries from the device
    /// </summary>
    internal enum ImpedanceMeasurementType : byte
    {
        /// <summary>
        /// Numbering starts at 1, so 0 matches no member. Unspecified is 12, not 0, and
        /// RosettaAnalysisInitiated is 13.
        /// </summary>
        PatientConnected = 1,
        AnalysisInitiated,
        AnalysisStopped,
        MotionDetected,
        AnalysisIntermediate,
        AnalysisComplete,
        PreShock,
        Defibrillation,
        PostShock,
        LeadsOff,
        ChargeInitiated,
        Unspecified,
        RosettaAnalysisInitiated
    }
}
