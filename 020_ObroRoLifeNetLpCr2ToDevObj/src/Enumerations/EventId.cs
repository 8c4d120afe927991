/*
 * Event identifiers numbered implicitly from zero: Unspecified is 0, Defib 1, and so on to
 * OutOfMemory 17. Inserting or reordering members shifts every later value.
 */
namespace ObroRo.LifeNetLpCr2ToDevObj.Enumerations
{
    /// <summary>The Event ID's, as defined by the Rose spec</summary>
    internal enum EventId
    {
        Unspecified,
        Defib,
        Sas10,
        FirstWaveform,
        DevicePowerCycle,
        PadsStatus,
        ChargeStatus,
        PowerStatusEvents,
        ElectrodeConnectionStatus,
        CPRTimerStatus,
        MetronomeEvents,
        ButtonPresses,
        VoicePromptLanguage,
        AdultPedMode,
        Rosetta,
        CPRDetection,
        LocationData,
        OutOfMemory,
    }
}
